/*
 * Plays a one-shot UI burst animation. It drives a set of HUD RectTransforms with DOTween slides,
 * swings, spins and scale bounces, and fades in a red gradient image. The single registered
 * component is exposed through the static Instance field. Explode is ignored while m_Exploding is
 * true. Otherwise it kills each part's tweens, snaps the part to a start pose, starts its entry
 * and endless loop tweens, and schedules ExplosionOver to clear the flag 3 s later. ExplosionOver
 * does not stop the loops; they keep running until the next Explode kills and restarts them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AutoExplosionEffect : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; read by other code to reach this component.
    /// </summary>
    public static AutoExplosionEffect Instance = null;
    
	/// <summary>
	/// True from an Explode call until ExplosionOver runs 3 s later; while it is true, both Explode
	/// and Implode return immediately.
	/// </summary>
	public bool 			m_Exploding = false;
	public RectTransform 	m_TopHud;
	public RectTransform 	m_Spring3;
	public RectTransform 	m_Wire1;
	public RectTransform 	m_Wire2;
	public RectTransform 	m_PieceRight1;
	public RectTransform 	m_PieceRight2;
	public RectTransform 	m_Spring2;
	public RectTransform 	m_PieceRight2Down;
	public RectTransform 	m_Wire3;
	public RectTransform 	m_String;
	public RectTransform 	m_PieceLeft1;
	public RectTransform 	m_PieceLeft2;
	public RectTransform 	m_String2;
	public RectTransform 	m_Gear2;
	public RectTransform 	m_PieceLeft3;
	public RectTransform 	m_Gear1;
	public RectTransform 	m_Spring1;
    public Image    m_RedGradient;


    private void Awake()
    {
        // A later instance leaves an existing Instance in place, so the first one to wake stays
        // registered.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }



    /// <summary>
    /// Only acts when no explosion is in progress, and then just hides the red gradient.
    /// </summary>
    public void Implode()
	{
		if (m_Exploding)
			return;
		
		m_Exploding = false;
        m_RedGradient.gameObject.SetActive(false);
    }

    public void Explode()
    {
        if (m_Exploding)
            return;

        m_RedGradient.gameObject.SetActive(true);

        // Requires GUIController.Instance to exist whenever Explode gets past its guard.
        GUIController.Instance.HealthBorderFail();
		
		m_Exploding = true;	

		//
		// TopHud
		//
		m_TopHud.DOKill(false);
		// Killing without completing and then snapping to a fixed pose makes every Explode start
		// from the same pose instead of stacking tweens on a moved part.
		m_TopHud.localPosition = new Vector3(0, 650f, 0f);

		// Drops from y 650 to 450 over 0.5 s after a 0.2 s delay; OutBack overshoots past 450
		// before settling.
		m_TopHud.DOLocalMoveY( 450f, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);

		//
		// Spring3
		//
		m_Spring3.DOKill(false);
		m_Spring3.localScale = new Vector3(1f,0.3f,1f);
		
		// The elastic grow from 0.3 to 1 runs from 0.4 s to 1.4 s.
		m_Spring3.DOScaleY(1f, 1f).SetDelay(0.4f).SetEase(Ease.OutElastic);
		
		// The endless pulse between 1 and 0.9 starts at 1.2 s, so for 0.2 s both tweens write
		// scale Y at once.
		m_Spring3.DOScaleY(0.9f, 0.5f).SetDelay(1.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

		//
		// Wire 1
		//
		m_Wire1.DOKill(false);
		m_Wire1.localRotation = Quaternion.Euler( 0f, 0f, -10f);
	
		// Swings from -10 to +10 degrees in 0.5 s, then back, forever.
		m_Wire1.DOLocalRotate(new Vector3(0f,0f,10f), 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // Wire 2
        //
        m_Wire2.DOKill(false);
        m_Wire2.localRotation = Quaternion.Euler(0f, 0f, 20f);

        // RotateMode.Fast takes the short 40-degree path from 20 to -20 rather than going the long
        // way round.
        m_Wire2.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.7f, RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // PieceRight1
        //
        m_PieceRight1.DOKill(false);
		m_PieceRight1.localRotation = Quaternion.Euler( 0f, 0f, 65f);
		
		m_PieceRight1.DOLocalRotate(new Vector3(0f,0f,0f), 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // PieceRight2
        //
        m_PieceRight2.DOKill(false);
		m_PieceRight2.localPosition = new Vector3(1000f,170f,0f);
		
		// Slides in from x 1000 to 650 after 0.3 s.
		m_PieceRight2.DOLocalMoveX( 650f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);

        //
        // Spring2
        //
        m_Spring2.DOKill(false);
		m_Spring2.localScale = new Vector3(0.3f,1f,1f);
		
		m_Spring2.DOScaleX(1f, 1f).SetDelay(0.4f).SetEase(Ease.OutElastic);
		
		m_Spring2.DOScaleX(0.9f, 0.5f).SetDelay(1.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // PieceRight2Down
        //
        m_PieceRight2Down.DOKill(false);
		m_PieceRight2Down.localRotation = Quaternion.Euler( 0f, 0f, 20f);
		
		m_PieceRight2Down.DOLocalRotate(new Vector3(0f,0f,-20f), 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // Wire3
        //
        m_Wire3.DOKill(false);
		m_Wire3.localRotation = Quaternion.Euler( 0f, 0f, -25f);
		
		m_Wire3.DOLocalRotate(new Vector3(0f,0f,25f), 0.5f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // String
        //
        m_String.DOKill(false);
		m_String.localRotation = Quaternion.Euler( 0f, 0f, -25f);
		
		m_String.DOLocalRotate(new Vector3(0f,0f,25f), 0.7f, RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // PieceLeft1
        //
        m_PieceLeft1.DOKill(false);
		m_PieceLeft1.localPosition = new Vector3(-1500f,170f,0f);
		
		// Slides in from x -1500 to -720, mirroring PieceRight2 on the left side.
		m_PieceLeft1.DOLocalMoveX( -720f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);

        //
        // PieceLeft2
        //
        m_PieceLeft2.DOKill(false);
		m_PieceLeft2.localRotation = Quaternion.Euler( 0f, 0f, 20f);
		
		m_PieceLeft2.DOLocalRotate(new Vector3(0f,0f,-20f), 1f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // String2
        //
        m_String2.DOKill(false);
		m_String2.localRotation = Quaternion.Euler( 0f, 0f, -25f);
		
		m_String2.DOLocalRotate(new Vector3(0f,0f,25f), 0.7f, RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        //
        // Gear2
        //
        m_Gear2.DOKill(false);
		m_Gear2.localRotation = Quaternion.Euler( 0f, 0f, 0f);
		
		// FastBeyond360 keeps the full 360-degree target, so each loop is one complete turn in 0.7
		// s; Linear ease with Restart gives a steady spin. Gear1 below turns once every 2 s.
		m_Gear2.DOLocalRotate(new Vector3(0f,0f,360f), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        //
        // PieceLeft3
        //
        m_PieceLeft3.DOKill(false);
		m_PieceLeft3.localPosition = new Vector3(-1500f,-26f,0f);
		
		m_PieceLeft3.DOLocalMoveX( -620f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack);

        //
        // Gear1
        //
        m_Gear1.DOKill(false);
		m_Gear1.localRotation = Quaternion.Euler( 0f, 0f, 0f);
		
		m_Gear1.DOLocalRotate(new Vector3(0f,0f,360f), 2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        //
        // Spring1
        //
        m_Spring1.DOKill(false);
		m_Spring1.localScale = new Vector3(0.3f,1f,1f);
		
		m_Spring1.DOScaleX(1f, 1f).SetDelay(0.8f).SetEase(Ease.OutElastic);
		
		// Spring1's grow and pulse start 0.4 s later than Spring2's, at 0.8 s and 1.6 s.
		m_Spring1.DOScaleX(0.9f, 0.5f).SetDelay(1.6f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

		m_RedGradient.DOKill(false);
		// Starts at gray with alpha 0. DOFade only changes alpha, to 1 over 0.3 s, so the 0.4 RGB
		// tint stays.
		m_RedGradient.color = new Color(0.4f, 0.4f, 0.4f, 0);
		m_RedGradient.DOFade ( 1, 0.3f).SetEase(Ease.Linear);

        // Cancelling any pending call first leaves one timer, so the flag clears exactly 3 s after
        // this Explode.
        CancelInvoke("ExplosionOver");
        Invoke("ExplosionOver", 3f);
	}



	private void ExplosionOver()
    {
		m_Exploding = false;
	}




	/// <summary>
	/// Pressing B calls Explode, subject to the same m_Exploding guard.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.B))
		{
			Explode();
		}
	}
}
