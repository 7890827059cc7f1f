/*
 * The base class for spells. Assemble starts the sound, particles and camera action, pins the
 * spell to its fixed local pose, scales the m_Order sprites in one after another, and runs an
 * iTween from 0 to 1 over m_TargetDuration that calls PackUp when done. PackUp undoes the camera
 * and follow effects, tells SpellManager the spell is off, plays the end particles, and destroys
 * the object if m_Destroy is set. Subclasses extend Start and PackUp and call the base versions.
 */
using UnityEngine;
using System.Collections;

public class Spells : MonoBehaviour {
	public SpellEffect		m_SpellEffect;
	/// <summary>
	/// A flag that the timed coroutines of subclasses switch on and off.
	/// </summary>
	protected bool m_Damage;
	public bool m_Accelerate = false;
	public SpellManager.eSpells m_SpellType = SpellManager.eSpells.SPELL_CHAKRA;
	public SpellsDefine[] m_Order;
	public Vector3 m_FixLocalPosition = Vector3.zero;
	public AudioSource m_SoundSource;
	public ParticleSystem m_StartParticleSystem;
	public ParticleSystem m_EndParticleSystem;

	public float m_TimeScale = 1.0f;
	public bool m_ChainEvents = true;
	public bool m_Destroy = true;

	/// <summary>
	/// Seconds before PackUp runs. SpellManager.GetSpell overwrites this from Config.
	/// </summary>
	public float m_TargetDuration = 10.0f;

	[System.Serializable]
	public class  SpellsDefine
	{
		public GameObject m_Item;
		public float m_Time = 0.5f;
		public float m_Delay = 0.5f;
	}

	virtual public void Start(){
		m_SpellEffect = GetComponentInChildren<SpellEffect>();
		if (m_SpellEffect != null) {
			m_SpellEffect.Init ();
		}
	}

	virtual public void OnEnable(){

	}


	/// <summary>
	/// Each item scales over m_Time times m_TimeScale. With m_Accelerate, each later item with a
	/// scaler is also multiplied by a factor that drops by 0.9 each time, so times of 0.5 at scale
	/// 1 become 0.5, 0.45 and 0.405. With m_ChainEvents the next item waits for that duration plus
	/// its delay, and an item without a scaler waits only its delay.
	/// </summary>
	IEnumerator AssembleCoroutine()
	{
		float startVal = 1.0f;
		for(int i =0 , spellDefineCount = m_Order.Length;i < spellDefineCount;i++)
		{
			SpellsDefine item = m_Order[i];
			if(item == null)
				continue;

			SpriteScaler spriteScaler = item.m_Item.GetComponent<SpriteScaler>();
			if(spriteScaler != null)
				spriteScaler.enabled = true;
			float duration = 0;
			if(spriteScaler != null)
			{
				duration = item.m_Time*m_TimeScale;
			
				if(m_Accelerate)
					duration *= startVal;

				spriteScaler.m_Time = duration;
				spriteScaler.m_Delay = item.m_Delay;
				spriteScaler.ScaleMe();
				startVal *= 0.9f;		
			}

			if(m_ChainEvents)
				yield return new WaitForSeconds(duration + item.m_Delay);
		}
	}	

	public void Assemble()
	{
		if (CameraEffectsSpell.Instance != null) {
			CameraEffectsSpell.Instance.StartCameraAction(m_SpellType);
		} 
		if (m_SoundSource != null) {
			m_SoundSource.Play();
		}
		if (m_StartParticleSystem != null) {
						m_StartParticleSystem.Play();
				}
		transform.localPosition = m_FixLocalPosition;
		transform.localRotation = Quaternion.identity;
		// Coroutines cannot start on an inactive object, but the duration tween below starts
		// either way.
		if (gameObject.activeInHierarchy) {
			StopCoroutine ("AssembleCoroutine");
			StartCoroutine ("AssembleCoroutine");
		}

		// Stopping this object's tweens first makes a repeated Assemble restart the timer instead
		// of adding a second one.
		iTween.Stop (gameObject);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f,
		                                        "time", m_TargetDuration, "onupdate", "DurationOnUpdate",
		                                        "easetype", iTween.EaseType.linear, "oncomplete", "PackUp","oncompletetarget",gameObject));
	}

	public void DurationOnUpdate(float val)
	{
		
	}
	
	/// <summary>
	/// Walks m_Order in reverse, shrinking each sprite from its end scale to zero. Opacity starts
	/// at 0.5 and drops by 1/count per item, so two items get 0.5 and 0. With chaining, each step
	/// waits only its own time, not its delay.
	/// </summary>
	IEnumerator DisassembleCoroutine()
	{
		int spellDefineCount = m_Order.Length;
		float opacityDec = 1.0f / spellDefineCount;
		float currentOpacity = 0.5f;
		
		for(int i = spellDefineCount;i > 0;i--)
		{
			SpellsDefine item = m_Order[i-1];
			if(item == null)
				continue;

			SpriteScaler spriteScaler = m_Order[i-1].m_Item.GetComponent<SpriteScaler>();
			float duration = m_Order[i-1].m_Time*m_TimeScale;
			if(spriteScaler != null)
			{
			
				spriteScaler.m_StartScale = spriteScaler.m_EndScale;
				spriteScaler.m_EndScale = Vector3.zero;
				spriteScaler.m_Time = duration;
				spriteScaler.m_Delay = m_Order[i-1].m_Delay;
				spriteScaler.enabled = true;

				SpriteRenderer spriteRenderer = spriteScaler.GetComponent<SpriteRenderer>();
				spriteRenderer.color = new Color(1, 1, 1, currentOpacity);
				currentOpacity -= opacityDec;
				
				spriteScaler.ScaleMe();
			}
			if(m_ChainEvents)
				yield return new WaitForSeconds(duration);
		}		
	}

	public virtual void PackUp()
	{
		print ("Pack Up " + m_SpellType);
		if(SmoothFollow2DInGame.Instance != null){
			SmoothFollow2DInGame.Instance.Resume();
		}
		
		if (CameraEffectsSpell.Instance != null) {
			CameraEffectsSpell.Instance.StopCameraAction();
		}
		if (SpellManager.Instance != null) {
			SpellManager.Instance.SpellOff (m_SpellType);		
		}
		if(m_EndParticleSystem != null)
		{
			m_EndParticleSystem.Play();
		}
		if (m_SpellEffect != null) {
			m_SpellEffect.Destroy();		
		}

		// With m_Destroy off, the object stays alive after packing up.
		if(m_Destroy)
		{
			GameObject.Destroy (gameObject);		
		}
	}
	
}
