/*
 * Animates a star sprite across the screen. StartMoving starts an endless pulse, then a delayed
 * slide to targetX with a fade-in. MoveOut slides it to the mirror of its starting x while fading
 * out, then destroys it. MoveOut reuses the duration and ease type saved by StartMoving, so
 * StartMoving must run first.
 */
using UnityEngine;

public class KillStreakRedStar : MonoBehaviour
{


    float m_StartX;

    iTween.EaseType m_MoveOutEaseType;
    float m_Time;

    public SpriteRenderer m_Image;

    // Use this for initialization
    void Start()
    {

    }


    public void StartMoving(float targetX, float time, iTween.EaseType moveInEaseType, iTween.EaseType moveOutEaseType, float moveInDelay, float moveOutDelay, float blinkTime)
    {
        // The start x is saved so that MoveOut can send the star to -m_StartX, the mirror side of
        // the parent's origin.
        m_StartX = transform.localPosition.x;

        m_MoveOutEaseType = moveOutEaseType;
        m_Time = time;

        Color targetColor = m_Image.color;
        targetColor.a = 0;

        // Pulses the scale by 1.3× and back, ping-ponging for as long as the object lives.
        iTween.ScaleBy(gameObject, iTween.Hash(
            "x", 1.3f,
            "y", 1.3f,
            "time", blinkTime,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeInOutSine));

        iTween.MoveTo(gameObject, iTween.Hash(
            "x", targetX,
            "time", time,
            "easetype", moveInEaseType,
            "islocal", true,
            "delay", moveInDelay));

        // Tweens from the sprite's colour at zero alpha to white, and each frame's value goes to
        // ColorChange.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", targetColor, 
            "to", Color.white, 
            "time", time, 
            "easetype", moveInEaseType, 
            "onupdate", "ColorChange",
            "delay", moveInDelay));
    }

    public void MoveOut()
    {
        // When the move ends, iTween calls the parameterless Destroy below by name.
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", -m_StartX,
            "time", m_Time,
            "easetype", m_MoveOutEaseType,
            "islocal", true,
            "oncomplete", "Destroy"));

        Color targetColor = m_Image.color;
        targetColor.a = 0;

        iTween.ValueTo(gameObject, iTween.Hash(
            "from",m_Image.color, 
            "to", targetColor, 
            "time", m_Time, 
            "easetype", m_MoveOutEaseType, 
            "onupdate", "ColorChange"));
    }

    void Destroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Receiver for the "onupdate" callback of both colour tweens.
    /// </summary>
    public void ColorChange(Color val)
    {
        m_Image.color = val;
    }
}
