using UnityEngine;

/// <summary>
/// Muzzle flash sprite: Muzzle shows it for m_ShowTime seconds, Hideme hides it.
/// </summary>
public class MuzzleFire : MonoBehaviour
{
    public float m_ShowTime = 0.1f;

    public void Muzzle()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        CancelInvoke("Hideme");
        Invoke("Hideme", m_ShowTime);
    }

    public void Hideme()
    {
        CancelInvoke("Hideme");
        GetComponent<SpriteRenderer>().enabled = false;
    }
}
