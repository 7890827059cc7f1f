using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
	public static HealthBar Instance = null;

	public Image m_Bar;

	public Text m_HealthText;

	public Image m_HealthIcon;

	private Vector2 m_HealthIconAnchoredPosition = default(Vector2);

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void SetBar(int currentHealth, int maxHealth)
	{
		m_HealthText.text = currentHealth + string.Empty;
		float num = (float)currentHealth / (float)maxHealth;
		m_Bar.fillAmount = num;
		m_HealthIconAnchoredPosition.x = Mathf.Lerp(-120f, 120f, num);
		m_HealthIcon.rectTransform.anchoredPosition = m_HealthIconAnchoredPosition;
	}
}
