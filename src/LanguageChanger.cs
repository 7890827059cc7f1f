/*
 * On every enable, picks this Image's sprite from the entry of m_MatterItemsCollection at the
 * index of the current language. That array must be ordered like LocalisationManager.eLanguages.
 * In random mode the entry's m_MatterItems array supplies the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class LanguageChanger : MonoBehaviour
{
    [System.Serializable]
    public struct MatterItemsCollection
    {
        public LocalisationManager.eLanguages m_Langugage;
        public Sprite[] m_MatterItems;
        public Sprite m_MatterItem;
    }
    

    public bool m_Randomiser = false;
    public MatterItemsCollection[] m_MatterItemsCollection;
    public int m_Min = 1;
    public int m_Max = 10;
	Image m_Image;

	void Awake ()
	{
		// Awake runs before OnEnable, so the Image is cached before the first sprite choice.
		m_Image = GetComponent<Image>();
	}

   public void OnEnable()
    {
        if (LocalisationManager.Instance == null)
            return;

        if(m_Image == null)
            return;

        if (m_Randomiser == false)
        {
            m_Image.sprite = m_MatterItemsCollection[(int)LocalisationManager.Instance.m_CurrentLanguage].m_MatterItem;
            // Resizes the Image to the sprite's own pixel size, since sprites can differ by
            // language.
            m_Image.SetNativeSize();
        }
        else
        {
            // Reseeds from the system tick count so that each enable gets a different pick.
            Random.seed = System.Environment.TickCount;
            // The integer Random.Range excludes m_Max, so the defaults 1 and 10 give indices 1
            // through 9.
            int rand = Random.Range(m_Min, m_Max);
            m_Image.sprite = m_MatterItemsCollection[(int)LocalisationManager.Instance.m_CurrentLanguage].m_MatterItems[rand];
            m_Image.SetNativeSize();
        }

        
    }

	void OnDestroy()
	{
		// Kills any DOTween tweens still running on the Image.
		m_Image.DOKill();
	}
}
