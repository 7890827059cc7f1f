/*
 * An enemy laser bullet that a pool reuses. Respawn reactivates it and starts a one-second timer
 * that calls Destroy, which only deactivates it. Spawn deals the hit straight away with a 2D
 * raycast instead of moving a projectile.
 */
using UnityEngine;
using System.Collections;

public class LaserBullet : EnemyBullet
{

    public LaserEffect[] m_LaserEffects;
    public override void InitBullet()
    {
        base.InitBullet();
    }





    /// <summary>
    /// Lifetime of one second after Respawn.
    /// </summary>
    IEnumerator TimerDestroy()
    {
        yield return new WaitForSeconds(1.0f);
        Destroy();
    }


    public override void Respawn()
    {
        base.Respawn();
        gameObject.SetActive(true);
        // Started by name, so it must also be stopped by name; stopping first keeps one timer per
        // respawn.
        StopCoroutine("TimerDestroy");
        StartCoroutine("TimerDestroy");
    }

    public void Spawn()
    {
        // Only colliders on the "Auto" layer can block or take the ray.
        int layerMask = 1 << LayerMask.NameToLayer("Auto");
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, 20, layerMask);
        // A fraction above zero is taken as a hit within the 20-unit range along transform.up.
        if (hit.fraction > 0)
        {
            Vector3 explosionPosition = hit.point;
            // z is set to 2 for the explosion's depth.
            explosionPosition.z = 2;
            ExplosionEffect exp = BulletsCollector.Instance.GetExplosionEffect(m_ExplosionEffect);
            if (exp != null)
            {
                exp.transform.position = explosionPosition;
                exp.transform.rotation = Quaternion.identity;
                exp.Emit(10);
            }

            // While the wave spell is on, the explosion still plays but the player takes no
            // damage.
            if (SpellManager.Instance.isSpellOn(SpellManager.eSpells.SPELL_WAVE) == false)
            {
                Game.Instance.m_PlayerVehicle.TakeDamage(m_Damage, this.m_Owner);
            }
        }
    }

	public override void Destroy ()
	{
		base.Destroy ();
        StopCoroutine("TimerDestroy");
		// Deactivates the bullet rather than destroying it, so Respawn can reuse it.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Empty override, so the base class's per-frame logic does not run for lasers.
	/// </summary>
	public override void Update()
	{
	}
}
