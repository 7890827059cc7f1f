/*
 * Moves this object by a fixed offset along a world or local up, right or forward axis with
 * DOTween, starting after m_Delay. The tween either ping-pongs forever or plays once, and it is
 * killed when the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class DirectionMover : MonoBehaviour 
{
	public enum eDirection
	{
		DIRECTION_UP,
		DIRECTION_RIGHT,
		DIRECTION_FORWARD
	};

	public float m_Delay;
	public float m_MoveSpeed = 1.0f;
	public float m_Time = 1.0f;
	public int m_Loops = -1;
	
	public bool m_isLocal;
	public bool m_AdjustHeightResolution;
	public eDirection m_Direction;
	// Use this for initialization
	void Start () 
	{
		Vector3 dir = Vector3.up;
		if (m_AdjustHeightResolution)
		{
			// Scales the speed with screen height, with 768 pixels as the base. For example, at
			// 1536 pixels the ratio is 1536 / 768 × 2.5 = 5, so a speed of 1 becomes a 5-unit
			// offset.
			float heightRatio = (float)Screen.height / 768 * 2.5f;
			m_MoveSpeed *= heightRatio;
		}
		switch (m_Direction)
		{
		case eDirection.DIRECTION_FORWARD: 
			dir = Vector3.forward;
			if (m_isLocal)	dir = transform.forward;
			break;
		case eDirection.DIRECTION_RIGHT: 
			dir = Vector3.right;
			if (m_isLocal)	dir = transform.right;
			break;
		case eDirection.DIRECTION_UP: 
			dir = Vector3.up;
			if (m_isLocal)	dir = transform.up;
			break;
		}
		// With m_isLocal the axis is read from the transform and the move is made in local space.
		// Otherwise world axes and a world move are used.
		if (m_isLocal)
		{
			// Only -1 loops forever, as a yoyo that returns to the start each cycle. Any other
			// m_Loops value plays the move once.
			if (m_Loops == -1)
				transform.DOBlendableLocalMoveBy(dir * m_MoveSpeed, m_Time).SetEase (Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(m_Delay);
			else
				transform.DOBlendableLocalMoveBy(dir * m_MoveSpeed, m_Time).SetEase (Ease.Linear).SetDelay(m_Delay);
		}
		else
		{
			if (m_Loops == -1)
				transform.DOBlendableMoveBy(dir * m_MoveSpeed, m_Time).SetEase (Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(m_Delay);
			else
				transform.DOBlendableMoveBy(dir * m_MoveSpeed, m_Time).SetEase (Ease.Linear).SetDelay(m_Delay);
		}
	}

	void OnDestroy()
	{
		// Kills the tweens started on this transform so none keep running on a destroyed object.
		transform.DOKill();
	}
}
