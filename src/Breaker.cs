/*
 * Awake records each piece's local pose, and Reset later returns the pieces to those poses. Break
 * sets the m_Broken flag and Reset clears it, so the object can be broken again after a reset.
 */
using UnityEngine;

/// <summary>
/// Breakable object: one hit hides the whole sprite, switches off the collider and throws the
/// kinematic pieces loose. DynamicLoader reuses a broken one and Reset puts it back together.
/// </summary>
public class Breaker : MonoBehaviour
{
    public bool m_Broken = false;
    public SpriteRenderer m_WholeSprite;
    public Rigidbody2D[] m_Pieces = new Rigidbody2D[0];
    public SoundManager.eSounds m_BreakSound = SoundManager.eSounds.LEVEL_SOUND_NONE;

    Vector3[] m_StartPosition;
    Quaternion[] m_StartRotation;

    void Awake()
    {
        // These arrays are sized from m_Pieces here, once. Reset reads them by piece index, so
        // they must match m_Pieces.
        m_StartPosition = new Vector3[m_Pieces.Length];
        m_StartRotation = new Quaternion[m_Pieces.Length];
        for (int i = 0; i < m_Pieces.Length; i++)
        {
            m_StartPosition[i] = m_Pieces[i].transform.localPosition;
            m_StartRotation[i] = m_Pieces[i].transform.localRotation;
        }
    }

    public void Break()
    {
        // A second hit does nothing, so the sound plays once and each piece gets one impulse.
        if (m_Broken)
            return;
        m_Broken = true;

        if (m_WholeSprite != null)
            m_WholeSprite.enabled = false;
        GetComponent<Collider2D>().enabled = false;
        SoundManager.Instance.PlayClip(m_BreakSound);

        for (int i = 0; i < m_Pieces.Length; i++)
        {
            Rigidbody2D piece = m_Pieces[i];
            piece.WakeUp();
            piece.isKinematic = false;
            // The sideways push runs from -2 to 4, so pieces lean toward +x. The upward push runs
            // from 2 to 6, so every piece is thrown up.
            piece.AddForce(new Vector2(Random.Range(-2f, 4f), Random.Range(2f, 6f)), ForceMode2D.Impulse);
            piece.angularVelocity = Random.Range(-360f, 360f);
        }
    }

    public void Reset()
    {
        m_Broken = false;
        if (m_WholeSprite != null)
            m_WholeSprite.enabled = true;
        GetComponent<Collider2D>().enabled = true;

        for (int i = 0; i < m_Pieces.Length; i++)
        {
            Rigidbody2D piece = m_Pieces[i];
            // Kinematic again, and with its speed cleared, each piece stays put at its restored
            // pose.
            piece.isKinematic = true;
            piece.velocity = Vector2.zero;
            piece.angularVelocity = 0;
            piece.transform.localPosition = m_StartPosition[i];
            piece.transform.localRotation = m_StartRotation[i];
        }
    }
}
