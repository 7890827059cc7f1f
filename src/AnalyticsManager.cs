/*
 * Sends custom analytics events for level completion, failure, retries, returning home after
 * death, coupons, language choice, spells and boss failures. A single instance persists across
 * scenes through the static Instance. Spell events arrive through SpellManager.OnSpellAdd, which
 * is subscribed while the component is enabled. Most events tag the data with the level label and
 * the level progress from Game.Instance, so Game.Instance must exist when they are called.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour
{
	// Singleton
	public static AnalyticsManager Instance = null;
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static event from holding a
	/// handler for a disabled or destroyed manager.
	/// </summary>
	void OnEnable()
	{
		SpellManager.OnSpellAdd += new SpellManager.SpellAdd(HandleOnSpellAdd);
	}

	void OnDisable()
	{
		// A new delegate works for removal because delegates compare equal by target and method.
		SpellManager.OnSpellAdd -= new SpellManager.SpellAdd(HandleOnSpellAdd);
	}

	/// <summary>
	/// Forwards the enum member's name as the spell name, so renaming an enum member changes the
	/// reported event data.
	/// </summary>
	void HandleOnSpellAdd (SpellManager.eSpells spell)
	{
		SpellUsed(spell.ToString());
	}

	/// <summary>
	/// The first manager to wake becomes Instance; later ones remove themselves.
	/// </summary>
	void Awake()
	{
		// If an instance of AnalyticsManager already exists
		if( Instance == null )
		{
			// Store current instance as singleton and return
			Instance = this;
		}
		else
		{
			// Destroy(this) removes only this component, not its game object; the return skips
			// DontDestroyOnLoad so the duplicate's object is not kept alive across scenes.
			Destroy(this);
			return;
		}

		// Make it persist through scenes
		DontDestroyOnLoad( this.transform.gameObject );
	}

	void OnDestroy()
	{ 
		// Only the registered instance clears Instance, so destroying a duplicate does not unset
		// the real singleton.
		if (Instance == this)
			Instance = null;
	}

	// Use this for initialization
	void Start() 
	{
	
	}

	public void LevelCompletion()
	{
		string name = "Level Complete";
		Dictionary<string , object> para = new Dictionary<string , object>();

		// The index is zero-based, so a level named "Forest" at index 0 is reported as "Forest 1".
		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		para.Add("Level Name" , level);
		Analytics.CustomEvent(name , para);
	}

	public void CouponUsed(string couponUsed)
	{
		string name = "Coupon";
		Dictionary<string , object> para = new Dictionary<string , object>();

		para.Add("Coupon Code" , couponUsed);
		Analytics.CustomEvent(name , para);
	}
	
	public void LanguageUsed(string language)
	{
		string name = "Language";
		Dictionary<string , object> para = new Dictionary<string , object>();
		
		para.Add("Language Used" , language);
		Analytics.CustomEvent(name , para);
	}

	public void LevelFailed()
	{
		string name = "Level Failed";
		Dictionary<string , object> para = new Dictionary<string , object>();

		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		// Progress is scaled from a fraction to a percent, so a progress of 0.42 is sent as 42.
		float percentage = Game.Instance.GetLevelProgress() * 100;

		para.Add("Level Name" , level);
		para.Add("Percentage" , percentage);
		Analytics.CustomEvent(name , para);
	}
	
	public void SpellUsed(string spellName)
	{
		string name = "Spell Used";
		Dictionary<string , object> para = new Dictionary<string , object>();
		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		// If the player uses a spell before doing anything = 0%
		float percentage = Game.Instance.GetLevelProgress() * 100;
		
		para.Add("Spell Name" , spellName);
		para.Add("Level Name" , level);
		para.Add("Percentage" , percentage);
		Analytics.CustomEvent(name , para);
	}

	// This is quitting the level; Recording the percentage
	public void Retry()
	{
		string name = "Retry";
		Dictionary<string , object> para = new Dictionary<string , object>();
		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		float percentage = Game.Instance.GetLevelProgress() * 100;

		para.Add("Level Name" , level);
		para.Add("Percentage" , percentage);
		Analytics.CustomEvent(name , para);
	}

	public void HomeAfterDeath()
	{
		string name = "Home After Death";
		Dictionary<string , object> para = new Dictionary<string , object>();
		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		float percentage = Game.Instance.GetLevelProgress() * 100;

		para.Add("Level Name" , level);
		para.Add("Percentage" , percentage);
		Analytics.CustomEvent(name , para);
	}

	public void BossFailed()
	{
		Boss myBoss = FindObjectOfType<Boss>();
		
		// With no Boss in the scene, no event is sent at all.
		if(myBoss == null)
			return;

		// Boss health is scaled the same way, so 0.25 remaining health is sent as 25.
		float percentage = myBoss.GetHealthPercentage() * 100;
		string name = "Boss Failed";
		Dictionary<string , object> para = new Dictionary<string , object>();
		string level = Game.Instance.GetLevelName() + " " + (Game.Instance.m_CurrentLevelIndex + 1);
		
		para.Add("Level Name" , level);
		para.Add("Boss Health Percentage" , percentage);
		Analytics.CustomEvent(name , para);
	}
}
