/*
 * StartExploding chains three 1.3× scale tweens with a bounce ease starting at 0.1, 0.4 and 0.7 s,
 * growing the device to about 2.2×. The last tween's oncomplete calls Explode by name, which
 * spawns the effect at the position plus m_Offset and destroys the device.
 */
using UnityEngine;

public class DangerDevice : MonoBehaviour
{
    public GameObject m_ExplosionEffect;
    public Vector3 m_Offset = Vector3.zero;
    public bool m_Active;

    public void StartExploding()
    {
        iTween.ScaleBy(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1.3f, "easetype", iTween.EaseType.easeInBounce, "time", 0.2f, "delay", 0.1f));
        iTween.ScaleBy(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1.3f, "easetype", iTween.EaseType.easeInBounce, "time", 0.3f, "delay", 0.4f));
        iTween.ScaleBy(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "z", 1.3f, "easetype", iTween.EaseType.easeInBounce, "time", 0.3f, "delay", 0.7f, "oncomplete", "Explode"));
    }

    private void Explode()
    {
        SpawnExplosion();
        Destroy(gameObject);
    }

    private void SpawnExplosion()
    {
        GameObject explosion = Instantiate(m_ExplosionEffect);
        explosion.transform.position = transform.position + m_Offset;
    }
}
