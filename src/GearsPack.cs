/*
 * Runs a gear shop screen that keeps the gear total in PlayerPrefs under "GEARS". Pack purchases
 * by index and a rewarded video ad both add to that total, and each addition raises the static
 * OnBoughtGears event with the amount added. The video ad is held back by a cooldown measured from
 * the "Ads_TimeStamp" string, which is saved just before the ad is shown. Show resets scrolling
 * and calls CheckVideoAdsButton, which sets the button state and runs an iTween countdown that
 * calls the same method again when it finishes. Vertical swipes move a clamped target scroll
 * value, and FixedUpdate eases the item list toward it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GearsPack : Screens
{
	/// <summary>
	/// Listeners receive the amount added by a single AddGears call, not the new total.
	/// </summary>
	public delegate void BoughtGears(int gearsBought);

	public Text m_GearPackText;

	public GameObject m_GearPackBoughtNotification;

	public Transform m_ParentItems;

	/// <summary>
	/// Set by swipes and kept within 0..1; Show resets it to 0.
	/// </summary>
	private float m_TargetScrollProgress;

	/// <summary>
	/// Trails m_TargetScrollProgress a little each FixedUpdate.
	/// </summary>
	private float m_ScrollProgress;

	/// <summary>
	/// Set by the first Awake to run and cleared in OnDestroy.
	/// </summary>
	public static GearsPack Instance = null;

	public Button m_WatchVideoButton;

	private Vector3 m_ParentItemsLocalPosition = Vector3.zero;

	public GameObject m_Dial;

	public Text m_WatchVideoCountDownText;

	public static event BoughtGears OnBoughtGears;

    private void OnDestroy()
    {
        GearsPack.Instance = null;
    }

    public bool isVideoAdAllClear()
	{
		bool result = true;

        // The stored stamp and the current time are both measured from this same base, so the
        // elapsed difference does not depend on the hour in the base date.
        DateTime baseDate = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		double epochSecsNow = (DateTime.UtcNow - baseDate).TotalSeconds;

		double epochSecsLast = 0;

		string timestamp = PlayerPrefs.GetString("Ads_TimeStamp", string.Empty);

		// With no stamp stored, the last time is 0 and the elapsed value is the whole seconds
		// count, so the ad counts as available.
		if(timestamp.Length > 0) {
			epochSecsLast = double.Parse(timestamp);
		}

		// The cooldown is 14400 seconds: a stamp 10000 s old gives false, and one 15000 s old
		// gives true.
		result = (epochSecsNow - epochSecsLast) > 14400;

		return result;
	}

	public void WatchVideoAd()
	{
		if(isVideoAdAllClear())
		{
			if(Advertisement.IsReady())
			{
				print("Ad Ready");
				DateTime baseDate = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);

				double epochSeconds;
				TimeSpan diff = DateTime.UtcNow - baseDate;
				epochSeconds = diff.TotalSeconds;

				// The stamp is written before the ad plays, so the cooldown starts even if the ad
				// is later skipped or fails.
				PlayerPrefs.SetString("Ads_TimeStamp", epochSeconds.ToString());
				PlayerPrefs.Save();

				ShowOptions options = new ShowOptions();

				// Only a Finished result adds 500 gears through AddGears; skipped and failed
				// results give nothing.
				options.resultCallback = result => {
					switch (result)
					{
						case ShowResult.Finished:
							AddGears(500);
							break;
						case ShowResult.Skipped:
							break;
						case ShowResult.Failed:
							break;
					}
				};

				Advertisement.Show(null, options);
			}
		}
	}



	public override void Hide()
	{
		base.Hide();
	}

	public void ClickedCancel()
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK);
		ScreenTransitionController.Instance.ShowPreviousScreen();
	}

	private void OnEnable()
	{
		EasyTouch.On_TouchDown += HandleOn_TouchDown;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;
		EasyTouch.On_Swipe += HandleOn_Swipe;
	}

	private void OnDisable()
	{
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
		EasyTouch.On_Swipe -= HandleOn_Swipe;
	}

	private void HandleOn_TouchUp(Gesture gesture)
	{
	}

	private void HandleOn_TouchDown(Gesture gesture)
	{
	}

	private void HandleOn_Swipe(Gesture gesture)
	{
		// A swipe with swipeVector.y of 100 moves the target by 0.5 before clamping.
		m_TargetScrollProgress += gesture.swipeVector.y * 0.005f;
		m_TargetScrollProgress = Mathf.Clamp01(m_TargetScrollProgress);
	}



	public override void Show()
	{
		base.Show();
		m_ScrollProgress = 0f;
		m_TargetScrollProgress = 0f;

		CheckVideoAdsButton();
	}

	private void CheckVideoAdsButton()
	{
		bool clear = isVideoAdAllClear();
		// Stops any countdown tween already on the text so that repeated calls from Show and
		// oncomplete do not stack tweens.
		iTween.Stop(m_WatchVideoCountDownText.gameObject);
		m_WatchVideoButton.interactable = clear;
		m_Dial.gameObject.SetActive(!clear);
		m_WatchVideoCountDownText.text = string.Empty;

        DateTime baseDate = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		double epochSecondsNow = (DateTime.UtcNow - baseDate).TotalSeconds;

		double epochSecondsLast = 0;
		
		string timestamp = PlayerPrefs.GetString("Ads_TimeStamp", string.Empty);
		
		if(timestamp.Length > 0) {
			epochSecondsLast = double.Parse(timestamp);
		}

		double epochSeconds = epochSecondsNow - epochSecondsLast;

		// Tweens the elapsed seconds up to 1200*12 (14400, the same cooldown used by
		// isVideoAdAllClear) over the remaining time, so the value rises one unit per second. Each
		// update calls VideoAdsTimerText, and completion calls this method again to refresh the
		// button. Once the cooldown has passed, the time given is zero or negative.
		iTween.ValueTo(m_WatchVideoCountDownText.gameObject, iTween.Hash("from", epochSeconds, "to", 1200*12, "time", (1200*12) - epochSeconds, "onupdate", "VideoAdsTimerText", "onupdatetarget", this.gameObject, "easetype", iTween.EaseType.linear, "oncomplete", "CheckVideoAdsButton", "oncompletetarget", this.gameObject));
	}

	private string GetFormatedTime(float theTimeInSec)
	{
		// Splits seconds into hours, minutes and seconds; for example, 3725 gives 01:02:05.
		int Hours = Mathf.FloorToInt(theTimeInSec / 3600) ;
		theTimeInSec %= 3600;

		int Minutes = Mathf.FloorToInt(theTimeInSec / 60) ;
		theTimeInSec %= 60;

		int Seconds = Mathf.FloorToInt(theTimeInSec / 1);
		return Hours.ToString("00") +":"+ Minutes.ToString("00") + ":" + Seconds.ToString("00");
	}

	private void VideoAdsTimerText(double val)
	{
		// Turns the tweened elapsed seconds into the remaining seconds shown on the text.
		val = (1200*12) - val;
		m_WatchVideoCountDownText.text = GetFormatedTime((float)val);
	}

	public int GetGears()
	{
		// Returns 0 when no total has been stored yet.
		return PlayerPrefs.GetInt("GEARS", 0);
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void SetGears(int gears)
	{
		PlayerPrefs.SetInt("GEARS", gears);
		PlayerPrefs.Save();
	}

	public void BuyGearPack(int i)
	{
		SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_BUTTON_CLICK);
		int gearsToAdd = 0;
		// Indices 0 to 8 map to fixed amounts; any other index leaves 0, which is still added and
		// shown as "0 GEARS".
		switch (i)
		{
			case 0:
				gearsToAdd = 200;
				break;
			case 1:
				gearsToAdd = 450;
				break;
			case 2:
				gearsToAdd = 1000;
				break;
			case 3:
				gearsToAdd = 1300;
				break;
			case 4:
				gearsToAdd = 1600;
				break;
			case 5:
				gearsToAdd = 2200;
				break;
			case 6:
				gearsToAdd = 2700;
				break;
			case 7:
				gearsToAdd = 3000;
				break;
			case 8:
				gearsToAdd = 3400;
				break;
		}
		AddGears(gearsToAdd);
		ShowBoughtNotification(gearsToAdd);
	}

	public void AddGears(int gears)
	{
		// The total is saved before the event fires, so listeners that call GetGears see the new
		// value.
		int currentGears = GetGears();
		currentGears += gears;
		PlayerPrefs.SetInt("GEARS", currentGears);
		PlayerPrefs.Save();
		if (GearsPack.OnBoughtGears != null)
		{
			GearsPack.OnBoughtGears(gears);
		}
	}

	private void ShowBoughtNotification(int addedGears)
	{
		m_GearPackText.text = addedGears + " GEARS";
		ShowGearsBoughtNotification();
	}

	public void ShowGearsBoughtNotification()
	{
		// Kills running tweens without completing them, so a new purchase restarts the slide
		// sequence from the current position.
		m_GearPackBoughtNotification.transform.DOKill(false);
		// Both delays count from now, so the slide to y 120 ends at 1 s and the slide to 1000
		// starts at 2 s. SetUpdate(true) runs both on unscaled time, so they still play when
		// timeScale is 0.
		m_GearPackBoughtNotification.transform.DOLocalMoveY(120f, 0.5f, false).SetDelay(0.5f).SetEase(Ease.OutBack).SetUpdate(true);
		m_GearPackBoughtNotification.transform.DOLocalMoveY(1000f, 0.5f, false).SetDelay(2f).SetEase(Ease.InBack).SetUpdate(true);
	}

	private void FixedUpdate()
	{
		// Covers 5% of the remaining gap each fixed step; a scroll value of 1 places the list 520
		// units up.
		m_ScrollProgress = Mathf.Lerp(m_ScrollProgress, m_TargetScrollProgress, 0.05f);
		m_ParentItemsLocalPosition.y = m_ScrollProgress * 520f;
		m_ParentItems.transform.localPosition = m_ParentItemsLocalPosition;
	}
}
