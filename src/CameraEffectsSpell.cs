/*
 * Runs spell-specific camera effects. StartCameraAction records the spell, pauses the follow
 * script and parents the main camera to the player vehicle. It then starts either a looping
 * DOTween shake or sway, or an iTween orthographic-size pulse. StopCameraAction undoes this setup.
 * Size tweens and the chain coroutine run on this GameObject and write the camera through
 * CameraSizeChange, so iTween.Stop on this object halts them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraEffectsSpell : MonoBehaviour
{
	/// <summary>
	/// Spell last passed to StartCameraAction. StopCameraAction switches on it to pick the extra
	/// cleanup for that spell.
	/// </summary>
	public SpellManager.eSpells	m_Spell;
	/// <summary>
	/// Orthographic size captured before the chain coroutine starts. It is the fixed base, so every
	/// pulse begins and ends at the same size.
	/// </summary>
	private float				m_StartOrthoSize;
	/// <summary>
	/// Looping position sequence for the square-shake spells. It is killed before a new one is
	/// built, and again in StopCameraAction.
	/// </summary>
	public Sequence				m_Sequence;
	 
	public static CameraEffectsSpell	Instance = null;

	void Awake()
	{
		// The first instance to wake becomes Instance; later ones leave it unchanged.
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void OnDestroy()
	{
		// Clears Instance only while it still points here, so destroying a second copy doesn't
		// clear the live one.
		if (Instance == this)
			Instance = null;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	public void StopCameraAction()
	{
		// Kills DOTween tweens on the camera and its transform, then the sequence, which covers
		// the DOTween effects StartCameraAction starts.
		Camera.main.DOKill();
		Camera.main.transform.DOKill();
		if (m_Sequence != null)
			m_Sequence.Kill();

		// String-based StopCoroutine only matches the string-based StartCoroutine used for the
		// chain gun and wave spells.
		StopCoroutine("ChainGunCamera");

		if (SmoothFollow2DInGame.Instance != null)
		{
			SmoothFollow2DInGame.Instance.Resume();
		}

		Camera.main.transform.parent = null;
		// The magnet's and triple fire's sways are killed mid-swing, so the tilt is undone.
		Camera.main.transform.localRotation = Quaternion.identity;
		
		// Spells that paused AspectRatioFixer resume it and stop this object's iTween size tweens.
		// The health machine and techies cases only repeat the transform kill.
		switch (m_Spell)
		{
			case SpellManager.eSpells.SPELL_COMPANION:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
			
			case SpellManager.eSpells.SPELL_SHIELD:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
				
			// Stopping the coroutine matters here: otherwise it would start fresh size tweens
			// after iTween.Stop.
			case SpellManager.eSpells.SPELL_CHAIN_GUN:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
				
				iTween.Stop(this.gameObject);		
				StopCoroutine("ChainGunCamera");
				break;
			
			case SpellManager.eSpells.SPELL_RADAR:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
			
			case SpellManager.eSpells.SPELL_WAVE:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);	
				StopCoroutine("ChainGunCamera");
				break;
				
			case SpellManager.eSpells.SPELL_HEALTH_MACHINE:
				Camera.main.transform.DOKill();
				break;
			
			case SpellManager.eSpells.SPELL_SLOW_MOTION:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
			
			case SpellManager.eSpells.SPELL_SUCKER_GUN:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
				
			case SpellManager.eSpells.SPELL_DESPICABLE:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Resume();
				}
			
				iTween.Stop(this.gameObject);
				break;
				
			case SpellManager.eSpells.SPELL_TECHIES:
				Camera.main.transform.DOKill();
				break;
		}
	}

	public void StartCameraAction(SpellManager.eSpells spell)
	{
		m_Spell = spell;
		
		// The follow script stays paused while the camera is attached to the vehicle and is
		// resumed in StopCameraAction.
		if (SmoothFollow2DInGame.Instance != null)
		{
			SmoothFollow2DInGame.Instance.Pause();
		}

		// Parenting to the player vehicle makes the local-space moves and rotations below relative
		// to the vehicle, so the camera rides along with it.
		Camera.main.transform.parent = Game.Instance.m_PlayerVehicle.transform;
		
		switch (spell)
		{
			// Old tweens and the old sequence are killed first so two shakes don't add together.
			// The four blendable moves trace a 0.3-unit square that sums to zero, so each 1.6
			// second loop ends where it began and restarts without drift.
			case SpellManager.eSpells.SPELL_CHAKRA:
				Camera.main.transform.DOKill();
				if (m_Sequence != null)
					m_Sequence.Kill();

				m_Sequence = DOTween.Sequence();
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(-0.3f, 0, 0), 0.4f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.3f, 0), 0.4f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.3f, 0.0f, 0), 0.4f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.0f, -0.3f, 0), 0.4f).SetEase(Ease.Linear));
				m_Sequence.SetLoops(-1, LoopType.Restart);
				m_Sequence.Play();
				break;
			
			case SpellManager.eSpells.SPELL_MAGNET:
				Camera.main.transform.DOKill();
				// Snapping to -0.3 degrees first makes the yoyo swing evenly between -0.3 and +0.3
				// degrees on z, each half taking 0.5 seconds.
				Camera.main.transform.localRotation = Quaternion.Euler(0, 0, -0.3f);
				Camera.main.transform.DOLocalRotate(new Vector3(0, 0, 0.3f), 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
				break;
			
			case SpellManager.eSpells.SPELL_COMPANION:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
			
				// Pulses the size between its current value and 0.3 more through CameraSizeChange.
				// For example, a size of 5 goes to 5.3 in 0.4 seconds, then back again.
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 0.4f, "easetype", iTween.EaseType.easeInOutSine, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;

			case SpellManager.eSpells.SPELL_SHIELD:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
			
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;
			
			// Same square shake as chakra at double speed, 0.2 seconds per side.
			case SpellManager.eSpells.SPELL_DIAMOND_GUN:
				Camera.main.transform.DOKill();
				if (m_Sequence != null)
					m_Sequence.Kill();

				m_Sequence = DOTween.Sequence();
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(-0.3f, 0, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.3f, 0.0f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.0f, -0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.SetLoops(-1, LoopType.Restart);
				m_Sequence.Play();
				break;
				
			case SpellManager.eSpells.SPELL_CHAIN_GUN:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
				
				// The base size is captured before the coroutine starts. Restarting it keeps only
				// one running if the spell starts again.
				m_StartOrthoSize = Camera.main.orthographicSize;
				StopCoroutine("ChainGunCamera");
				StartCoroutine("ChainGunCamera");
				break;
			
			case SpellManager.eSpells.SPELL_RADAR:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
				
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 1.0f, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;
				
			case SpellManager.eSpells.SPELL_TRIPLE_FIRE:
				Camera.main.transform.DOKill();
				// There is no starting snap, so the sway runs from the current tilt to -1 degree
				// and back.
				Camera.main.transform.DOLocalRotate(new Vector3(0, 0, -1.0f), 0.5f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
				break;
			
			case SpellManager.eSpells.SPELL_WAVE:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
				
				m_StartOrthoSize = Camera.main.orthographicSize;
				StopCoroutine("ChainGunCamera");
				StartCoroutine("ChainGunCamera");
				break;
			
			case SpellManager.eSpells.SPELL_HEALTH_MACHINE:
				Camera.main.transform.DOKill();
				if (m_Sequence != null)
					m_Sequence.Kill();

				m_Sequence = DOTween.Sequence();
				// A narrower rectangle, 0.2 units across and 0.3 up, which still sums to zero: 0.8
				// seconds per loop.
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(-0.2f, 0, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.2f, 0.0f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.0f, -0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.SetLoops(-1, LoopType.Restart);
				m_Sequence.Play();
				break;
			
			case SpellManager.eSpells.SPELL_SLOW_MOTION:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
			
				// easeOutBack overshoots its target, so the size briefly passes the +0.3 value on
				// each swing.
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 0.3f, "easetype", iTween.EaseType.easeOutBack, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;
			
			case SpellManager.eSpells.SPELL_SUCKER_GUN:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
			
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;
				
			case SpellManager.eSpells.SPELL_DESPICABLE:
				if (AspectRatioFixer.Instance != null)
				{
					AspectRatioFixer.Instance.Pause();
				}
			
				iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (Camera.main.orthographicSize + 0.3f), "time", 2.0f, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong));
				break;
				
			case SpellManager.eSpells.SPELL_TECHIES:
				Camera.main.transform.DOKill();
				if (m_Sequence != null)
					m_Sequence.Kill();

				m_Sequence = DOTween.Sequence();
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(-0.2f, 0, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0, 0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.2f, 0.0f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.Append(Camera.main.transform.DOBlendableLocalMoveBy(new Vector3(0.0f, -0.3f, 0), 0.2f).SetEase(Ease.Linear));
				m_Sequence.SetLoops(-1, LoopType.Restart);
				m_Sequence.Play();
				break;
		}
	}
	
	/// <summary>
	/// Repeating punch zoom. After 0.5 s it zooms from the base to base + 0.4 in 0.3 s and holds
	/// until 0.6 s have passed. It then eases back over 0.5 s, which overlaps the next wait, giving
	/// a 1.1 s cycle (for example 5 to 5.4 to 5).
	/// </summary>
	IEnumerator ChainGunCamera()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			
			// Stopping first keeps the previous size tween from writing the camera alongside the
			// new one.
			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", m_StartOrthoSize, "to", (m_StartOrthoSize + 0.4f), "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject));
	
			yield return new WaitForSeconds(0.6f);

			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", Camera.main.orthographicSize, "to", (m_StartOrthoSize), "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "CameraSizeChange", "onupdatetarget", this.gameObject));
		}
	}

	/// <summary>
	/// The onupdate callback for every size tween here. iTween finds it by name, so renaming it
	/// breaks all of them.
	/// </summary>
	void CameraSizeChange(float val)
	{
		Camera.main.orthographicSize = val;
	}
}
