/*
 * A player bullet whose Zoom override does nothing.
 */
using UnityEngine;

public class PlayerBullet : Bullet {

	public LaserEffect[] m_LaserEffects;
	

	public override void Zoom(Vector3 dir)
    {
	}
}
