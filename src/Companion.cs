/*
 * A spell that drops a rider onto a seat, swaps the falling sprite for a seated body and gun, then
 * sways the gun while it fires bullets. Start runs StartAnimation, which ends by launching the
 * Fire loop. PackUp stops both coroutines and the gun's tweens and hides every part, and OnDestroy
 * kills the tweens on all four parts. The coroutines are started and stopped by name, so a
 * repeated Start replaces each one instead of stacking it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Companion : Spells {
	public GameObject m_FallBody;
	public GameObject m_Body;
	public GameObject m_Seat;
	public GameObject m_Gun;
	public Transform m_GunFirePosition;
	public SpriteRenderer m_GunFireMuzzle;

	public Bullet m_GunFireBulletPrefab;
	
	private Vector3 m_BulletLocalScale = new Vector3(1.0f, 1.0f, 1.0f);

	override public void Start(){
		base.Start ();
		StopCoroutine("StartAnimation");
		StartCoroutine ("StartAnimation");
	}
	IEnumerator StartAnimation(){
		Vector3 temp = Vector3.zero;
		m_FallBody.SetActive(true);
		m_Body.SetActive (false);
		m_Gun.SetActive (false);
		m_Seat.SetActive (true);

		// The seat and falling body start 10 units above their local origin. The seat bounces down
		// to -0.3 over 0.5 s, then the body drops to (0.13, -0.31).
		temp.y = 10.0f;
		m_Seat.transform.localPosition = temp;
		m_FallBody.transform.localPosition = temp;
		m_Seat.transform.DOLocalMoveY (-0.3f, 0.5f).SetEase (Ease.InOutBounce);
		yield return new WaitForSeconds(0.5f);
		temp.x = 0.13f;
		temp.y = -0.31f;
		m_FallBody.transform.DOLocalMove (temp, 0.5f).SetEase (Ease.InOutBounce);

		yield return new WaitForSeconds(0.5f);
		
		m_FallBody.SetActive(false);
		m_Body.SetActive(true);
		m_Gun.SetActive(true);
		// The gun starts tilted at 105 degrees and springs to -5 with an elastic ease. After 0.6 s
		// it loops a 0.1 s recoil on X and a 0.8 s sway to 25 degrees, both yoyo with no end until
		// DOKill.
		m_Gun.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 105.0f);

		temp.x = 0.0f;
		temp.y = 0.0f;
		temp.z = -5.0f;
		m_Gun.transform.DORotate (temp, 0.5f).SetEase (Ease.OutElastic);
		yield return new WaitForSeconds(0.6f);
		m_Gun.transform.DOLocalMoveX (-0.1f, 0.1f).SetEase (Ease.OutQuint).SetLoops (-1,LoopType.Yoyo);
		
		temp.z = 25.0f;
		m_Gun.transform.DORotate (temp, 0.8f).SetEase (Ease.InOutCubic).SetLoops (-1, LoopType.Yoyo);
		StopCoroutine ("Fire");
		StartCoroutine ("Fire");
	}

	/// <summary>
	/// Each cycle waits 0.1 s, fires, then shows the muzzle flash for 0.05 s, so a shot goes out
	/// about every 0.15 s.
	/// </summary>
	IEnumerator Fire(){
		while (true) {
			yield return new WaitForSeconds(0.1f);		
			Fire(m_GunFirePosition);
			m_GunFireMuzzle.enabled = true;
			yield return new WaitForSeconds(0.05f);				
			m_GunFireMuzzle.enabled = false;
		}
	}

	override public void PackUp()
	{
		base.PackUp ();
		// The intro and the gun's looping tweens end here too, so a packed-up companion stays hidden.
		StopCoroutine ("StartAnimation");
		m_Gun.transform.DOKill (false);
		StopCoroutine ("Fire");
		m_FallBody.SetActive(false);
		m_Body.SetActive(false);
		m_Gun.SetActive(false);
		m_Seat.SetActive (false);
	}

	void OnDestroy(){
		m_Seat.transform.DOKill (false);
		m_FallBody.transform.DOKill (false);
		m_Body.transform.DOKill (false);
		m_Gun.transform.DOKill (false);
	}

	void Fire(Transform firePosition)
	{
		if(m_GunFireBulletPrefab == null)
			return;

		// Each bullet is destroyed 2 s after it spawns. It is parented to the fire point only to
		// copy that pose and scale, then unparented and sent along its own right axis.
		Bullet bullet = Instantiate (m_GunFireBulletPrefab);
		Destroy(bullet.gameObject, 2);
		
		bullet.transform.parent = firePosition;
		bullet.transform.localPosition = Vector3.zero;
		bullet.transform.localRotation = Quaternion.identity;
		bullet.transform.localScale = m_BulletLocalScale;
		
		bullet.transform.parent = null;
		bullet.Zoom (bullet.transform.right);
	}
}
