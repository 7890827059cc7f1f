/*
 * Shows player health as a number, a fill amount and an icon sliding along the bar; SetBar updates
 * all three at once.
 */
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
		float healthRatio = (float)currentHealth / maxHealth;
		m_Bar.fillAmount = healthRatio;
		// Lerp clamps the ratio to 0..1, so health of 50 out of 200 puts the icon at x -60, and
		// health over the maximum keeps it at 120.
		m_HealthIconAnchoredPosition.x = Mathf.Lerp(-120f, 120f, healthRatio);
		m_HealthIcon.rectTransform.anchoredPosition = m_HealthIconAnchoredPosition;
	}
}
