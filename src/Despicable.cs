/*
 * Spell that, while enabled, swings its gun between +30° and -30° in a ping-pong and fires every
 * 0.2 s, starting after 0.1 s. Each shot plays the muzzle effect, kicks the gun back to x 0.767
 * and returns it to 0.978 after 0.12 s, then launches a bullet clone along the gun's right axis.
 */
using UnityEngine;

public class Despicable : Spells
{
    public EnemyDetector m_EnemyDetector;
    public GameObject m_Gun;
    public Transform m_BulletSpawnTransform;
    public ParticleSystem m_GunFireMuzzle;
    public ObjectIDCard m_CurrentObject;
    public Bullet m_DespicableBullet;

    public override void OnEnable()
    {
        base.OnEnable();

        // Cancelling first keeps repeated enables from stacking several Fire loops.
        CancelInvoke("Fire");
        InvokeRepeating("Fire", 0.1f, 0.2f);

        iTween.Stop(m_Gun.gameObject);
        m_Gun.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 30.0f);
        iTween.RotateTo(m_Gun.gameObject, iTween.Hash("z", -30f, "easetype", iTween.EaseType.easeInOutQuad, "time", 0.4f, "islocal", true, "looptype", iTween.LoopType.pingPong));

    }

    /// <summary>
    /// Stops the firing loop and the iTween tweens on this object before the base pack-up.
    /// </summary>
    public override void PackUp()
    {
        CancelInvoke("Fire");
        iTween.Stop(gameObject);
        base.PackUp();
    }

    public void Fire()
    {
        m_GunFireMuzzle.Play();

        iTween.MoveTo(m_Gun.gameObject, iTween.Hash("x", 0.767f, "time", 0.1f, "easetype", iTween.EaseType.easeInExpo, "islocal", true));
        iTween.MoveTo(m_Gun.gameObject, iTween.Hash("x", 0.978f, "time", 0.1f, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "delay", 0.12f));

        if (m_DespicableBullet == null)
            return;

        // Each clone is destroyed after 2 s, whatever it hits.
        Bullet bullet = Instantiate(m_DespicableBullet);
        Destroy(bullet.gameObject, 2);
        bullet.Respawn();
        bullet.gameObject.SetActive(true);
        bullet.transform.position = m_BulletSpawnTransform.transform.position;
        bullet.transform.rotation = m_BulletSpawnTransform.transform.rotation;
        bullet.m_ImpulseForce = 1.0f;
        bullet.Zoom(m_Gun.transform.right);
    }
}
