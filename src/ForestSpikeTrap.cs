/*
 * Plays the spike trap's release animation for its pulley, two spikes and two ropes, on top of the
 * lock and release behaviour it inherits. Reset, Release and OnDestroy each first kill any running
 * tweens on the root and all five child transforms, so no tween outlives the object or stacks on
 * an unfinished one.
 */
using DG.Tweening;
using UnityEngine;
public class ForestSpikeTrap : LockReleaseObject
{
	public SpriteRenderer m_Pulley;
	public GameObject m_Spike1;
	public GameObject m_Spike2;
	public GameObject m_Rope1;
	public GameObject m_Rope2;
	public override void Activate()
	{
		base.Activate();
	}
	public override void Reset()
	{
		base.Reset();
		transform.DOKill();
		m_Pulley.transform.DOKill();
		m_Spike1.transform.DOKill();
		m_Spike2.transform.DOKill();
		m_Rope1.transform.DOKill();
		m_Rope2.transform.DOKill();
	}
	public override void OnDestroy()
	{
		transform.DOKill();
		m_Pulley.transform.DOKill();
		m_Spike1.transform.DOKill();
		m_Spike2.transform.DOKill();
		m_Rope1.transform.DOKill();
		m_Rope2.transform.DOKill();
	}
	public override void Release()
	{
		base.Release();
		transform.DOKill();
		m_Pulley.transform.DOKill();
		m_Spike1.transform.DOKill();
		m_Spike2.transform.DOKill();
		m_Rope1.transform.DOKill();
		m_Rope2.transform.DOKill();
		// One vector is reused for every tween. y is zeroed before the pulley spin so that it
		// turns only about z, and the spikes swing to opposite angles of -40 and 40 degrees.
		Vector3 v = Vector3.zero;
		v.y = 5.5f;
		// The lift is relative, so it starts from wherever the trap currently sits.
		transform.DOBlendableLocalMoveBy(v, 0.6f, false).SetEase(Ease.OutQuint);
		v.y = 0f;
		v.z = 360f;
		m_Pulley.transform.DOBlendableRotateBy(v, 0.6f, RotateMode.Fast).SetEase(Ease.Linear);
		v.z = -40f;
		m_Spike1.transform.DORotate(v, 1f, RotateMode.Fast).SetEase(Ease.OutElastic);
		v.z = 40f;
		m_Spike2.transform.DORotate(v, 1f, RotateMode.Fast).SetEase(Ease.OutElastic);
		// Both ropes shrink to 0.3 of their height with an elastic settle.
		m_Rope1.transform.DOScaleY(0.3f, 1f).SetEase(Ease.OutElastic);
		m_Rope2.transform.DOScaleY(0.3f, 1f).SetEase(Ease.OutElastic);
	}
}
