/*
 * Wraps Unibill purchases in a singleton that survives scene loads. Awake initialises the biller,
 * and Start caches all purchasable items and registers callbacks. The click methods start
 * purchases of items picked by fixed index, initialising again first if needed. onPurchased grants
 * rewards only for receipts not seen before, which are tracked in a space-separated PlayerPrefs
 * string; the other callbacks only log.
 */
using System;
using UnityEngine;			///< Unity
using Unibill;				///< Unibill
using Ini;					///< Config

public class IAPManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake to run; any later copy still calls DontDestroyOnLoad and Initialise.
	/// </summary>
	public static IAPManager Instance = null;

    #region Initialisation

    private PurchasableItem[] m_Items;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        DontDestroyOnLoad(transform.gameObject);

        //Init Uniibill
        Unibiller.Initialise();
    }
    #endregion

	/// <summary>
	/// Returns true if the id is already stored. Otherwise it appends the id, saves and returns
	/// false, so the same id returns true on its next check. Contains matches substrings, so an id
	/// found inside a longer stored id also counts as present.
	/// </summary>
	public bool isIDPresent(string id)
	{
		string allReciptIds = PlayerPrefs.GetString("RECIPT_ID", string.Empty);

		if(allReciptIds.Contains(id))
		{
			return true;
		}
		else
		{
			allReciptIds = allReciptIds + " " + id;
			PlayerPrefs.SetString("RECIPT_ID", allReciptIds);
			PlayerPrefs.Save();

			return false;
		}
    }
    #region Unity Monopoly

    private void Start()
    {
		// Items are read by position: index 3 for no ads, 0 and 1 for the charges, and 2 for
		// unlimited, so the catalog order must match these indices.
		m_Items = Unibiller.AllPurchasableItems;

        //Event Registration
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
    }

    #region Buying

    public void RestorePurchasesClicked()
    {
        // Each purchase or restore call initialises the biller first if it is not ready yet.
        if (!Unibiller.Initialised)
        {
            //Init Uniibill
            Unibiller.Initialise();
        }

        Unibiller.restoreTransactions();
    }

    void onBillerReady(UnibillState state)
    {
        UnityEngine.Debug.Log("onBillerReady:" + state);
    }

    void onTransactionsRestored(bool success)
    {
        UnityEngine.Debug.Log("Transactions restored.");
    }

    void onPurchased(PurchaseEvent e)
    {
		int numOfLivesAfterPurchase = 0;

		// Every new receipt sets DISABLED_ADS to 1, whatever item was bought.
		if(!isIDPresent(e.Receipt))
		{

			PlayerPrefs.SetInt("DISABLED_ADS", 1);
			PlayerPrefs.Save();

			UnityEngine.Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
			UnityEngine.Debug.Log("Receipt: " + e.Receipt);
			UnityEngine.Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

			// One id sets an unlimited flag, two others add a lives count read from Config, and
			// any other item gets only the ads flag.
			if (e.PurchasedItem.Id == "samosa_unlimited")
			{
				PlayerPrefs.SetInt("CHARGE_UNLIMITED", 1);
				PlayerPrefs.Save();
			}
			else if (e.PurchasedItem.Id == "samosa_small") 
			{
				numOfLivesAfterPurchase = Config.Instance.GetIntValue("iap_small_pack_lives", "lives");
				LivesManager.AddLives(numOfLivesAfterPurchase);
			}
			else if (e.PurchasedItem.Id == "samosa_medium") 
			{
				numOfLivesAfterPurchase = Config.Instance.GetIntValue("iap_medium_pack_lives", "lives");
				LivesManager.AddLives(numOfLivesAfterPurchase);
			}
		}
    }
    #endregion

    public void NoAdsClicked()
    {
        if (!Unibiller.Initialised)
        {
            //Init Uniibill
            Unibiller.Initialise();
        }

        Unibiller.initiatePurchase(m_Items[3]);
    }

    public void Charge50Clicked()
    {
        if (!Unibiller.Initialised)
        {
            //Init Uniibill
            Unibiller.Initialise();
        }

        Unibiller.initiatePurchase(m_Items[0]);
    }

    public void Charge100Clicked()
    {
        if (!Unibiller.Initialised)
        {
            //Init Uniibill
            Unibiller.Initialise();
        }

        Unibiller.initiatePurchase(m_Items[1]);
    }

    public void ChargeUnlimited()
	{
		if(!Unibiller.Initialised)
		{
			//Init Uniibill
			Unibiller.Initialise();
		}
		
		Unibiller.initiatePurchase(m_Items[2]);
	}

    void onCancelled(PurchasableItem item)
    {
        UnityEngine.Debug.Log("Purchase cancelled: " + item.Id);
    }

    void onDeferred(PurchasableItem item)
    {
        UnityEngine.Debug.Log("Purchase deferred blud: " + item.Id);

    }

    void onFailed(PurchaseFailedEvent e)
    {

        UnityEngine.Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
        UnityEngine.Debug.Log(e.Reason);
    }

    #endregion
}
