/*
 * Drives the player's vehicle. DOTween tweens move it along X and bob its parts, Invoke timers
 * sequence a start-up routine alongside the Sam character, and obstacle contacts lower its health.
 * Every health change ends in FixHealthLevel, which updates the GUI, maps lost health to a damage
 * state from 0 to 5 and shows the matching activator objects. When health reaches zero while the
 * game is running, Death breaks the parts apart and pauses movement, and Respawn reassembles them
 * and refills health. Movement chains through tween callbacks: StartAutoMovement drives to the
 * level end, then MoveComplete and EndMove keep pushing the target further.
 */
using UnityEngine;
using DG.Tweening;

public class Vehicle : MonoBehaviour 
{
    /// <summary>
    /// Sprite that Glow scales from 0 to 4 and tints each time it runs.
    /// </summary>
    public SpriteRenderer m_BackGlow;
    /// <summary>
    /// Phase of the glow pulse; it climbs from 0 and wraps back to 0 once it passes 1.
    /// </summary>
    float m_Timer = 0.0f;

    /// <summary>
    /// Cast to int, these values index m_DamageStates, so the array order must match: LAND 0, SKY
    /// 1, WATER 2.
    /// </summary>
    public enum AutoType
    {
        AUTO_LAND,
        AUTO_SKY,
        AUTO_WATER,
    }

    public bool     m_Destroyed = false;
    /// <summary>
    /// If either m_ShieldOn is true or m_TakeDamage is false, TakeDamage returns before any health
    /// change.
    /// </summary>
    public bool     m_ShieldOn = false;
    public bool     m_TakeDamage = true;
    public int      m_Health = 100;
    public int      m_MaxHealth = 100;
    /// <summary>
    /// Indexed by (int)AutoType. Each entry's m_Activators must hold at least 6 elements, because
    /// the activator loops read indices 0 to 5 without a length check; null slots are skipped.
    /// </summary>
    public DamageState[] m_DamageStates;
    /// <summary>
    /// Ranges from 0 to 5 and is written by FixHealthLevel; activators with an index up to this
    /// value are shown.
    /// </summary>
    public int      m_CurrentDamageState = 0;

    public AutoType m_AutoType = AutoType.AUTO_LAND;
    public ScoreText m_ScoreTextPrefab;

    public ParticleSystem m_IdleSmoke;
    public ParticleSystem m_RunningSmoke;

    public Sprite[] m_Autos;

    public bool     m_StopMovement = false;

    public ParticleSystem m_DamageEffect;

    [System.Serializable]
    public class DamageState
    {
        public AutoType m_AutoType;
        public GameObject[] m_Activators;
    }

    public GameObject m_AutoTop, m_AutoBottom, m_LeftWheel, m_RightWheel, m_String, m_Exhaust, m_GunConnector;
    public Sam m_Sam;
    public Rigidbody2D m_RigidBody;

    /// <summary>
    /// Current horizontal movement tween. Each move method kills it before replacing it, and
    /// Pause/ResumeMovement set its timeScale.
    /// </summary>
    public Tweener m_Tweener;

    /// <summary>
    /// Adds up damage after scaling; InitAuto and Respawn reset it to 0.
    /// </summary>
    public int m_TotalDamageTaken = 0;

    private Color m_GlowColor = Color.red;

    /// <summary>
    /// Rate per second at which m_Timer advances; Glow makes it faster as health drops.
    /// </summary>
    private float m_IncSpeed = 1.0f;
    /// <summary>
    /// Target X for the end-of-level drive; it grows by 2500 on each EndMove and each MoveComplete.
    /// </summary>
    float m_EndPosition = 0.0f;

    public float m_MoveSpeed = 5.0f;

    /// <summary>
    /// Kills tweens without completing them, so no OnComplete callbacks fire. Clearing m_Tweener
    /// makes a later ResumeMovement start fresh through StartAutoMovement.
    /// </summary>
    public void StopAnimate()
    {
        DOTween.Kill(gameObject, false);
        transform.DOKill(false);
        m_Tweener = null;
    }

    /// <summary>
    /// Passing true makes the body kinematic and the collider a trigger, so contacts then arrive
    /// through OnTriggerEnter2D/Stay2D instead of OnCollisionEnter2D.
    /// </summary>
    public void RigidBodyVehicleOn(bool kinematic)
    {
        m_RigidBody.isKinematic = kinematic;
        GetComponent<Collider2D>().isTrigger = kinematic;
    }

    /// <summary>
    /// Shows water-type activators up to the damage state. For example, state 2 turns on indices 0
    /// to 2 and turns off 3 to 5.
    /// </summary>
    public void OceanAutoAnimate()
    {
        for (int ii = 0; ii < 6; ++ii)
        {
            GameObject activator = m_DamageStates[(int)AutoType.AUTO_WATER].m_Activators[ii];
            if (activator != null)
            {
                activator.SetActive(ii <= m_CurrentDamageState);
            }
        }
    }

    /// <summary>
    /// Same as OceanAutoAnimate, but for the sky-type activators.
    /// </summary>
    public void SkyAutoAnimate()
    {
        for (int ii = 0; ii < 6; ++ii)
        {
            GameObject activator = m_DamageStates[(int)AutoType.AUTO_SKY].m_Activators[ii];
            if (activator != null)
            {
                activator.SetActive(ii <= m_CurrentDamageState);
            }
        }
    }


    public bool m_SamVehicleDance = false;

    /// <summary>
    /// Invoke schedules by method name, so renaming a target method silently breaks this sequence.
    /// Two starter kicks run at 0 s and 1 s, each followed 0.4 s later by idle smoke. The loops
    /// begin at 1.5 s, and background motion and driving begin at 1.6 s.
    /// </summary>
    public void StartAnimationAuto()
    {
        print("Start Animation Auto");
        m_Sam.Invoke("SamStarterAnimate", 0.0f);
        Invoke("AnimateAutoNonLoop", 0.0f);
        Invoke("IdleSmokeOn", 0.4f);

        m_Sam.Invoke("SamStarterAnimate", 1.0f);
        Invoke("AnimateAutoNonLoop", 1.0f);
        Invoke("IdleSmokeOn", 1.4f);

        Invoke("SamAnimationLoop", 1.5f);
        Invoke("AutoAnimateLoop", 1.5f);
        Invoke("RunningSmokeOn", 1.5f);
        Invoke("ResumeBGMotion", 1.6f);
        Invoke("StartAutoMovement", 1.6f);
    }

    public void SamAnimationLoop()
    {
        m_Sam.SamAnimateLoop();
    }

    public void AutoAnimateLoop()
    {
        AnimateAutoLoop();
    }

    /// <summary>
    /// Cancels the pending loop and movement calls from StartAnimationAuto and runs them at once,
    /// skipping the wait. Starter kicks that are already scheduled are not cancelled.
    /// </summary>
    public void StaticAnimationAuto()
    {
        CancelInvoke("SamAnimationLoop");
        CancelInvoke("AutoAnimateLoop");
        CancelInvoke("RunningSmokeOn");
        CancelInvoke("ResumeBGMotion");
        CancelInvoke("StartAutoMovement");

        Invoke("SamAnimationLoop", 0.0f);
        Invoke("AutoAnimateLoop", 0.0f);
        Invoke("RunningSmokeOn", 0.0f);
        Invoke("ResumeBGMotion", 0.0f);
        Invoke("StartAutoMovement", 0.0f);
    }

    public void ResumeBGMotion()
    {
        if (Game.Instance != null)
        {
            Game.Instance.ResumeAllMotion();
        }
    }

    /// <summary>
    /// SetSpeedBased makes m_MoveSpeed units per second rather than a duration, and SetUpdate(true)
    /// runs the tween regardless of Time.timeScale. The vehicle stops 30 units short of the boss
    /// spawn X, where MovementStopped halts all motion. A BossActivator must exist in the scene.
    /// </summary>
    public void BossMove()
    {
        print("Vehicle Slow Move - Check speed here");

        BossActivator bossActivator = FindObjectOfType<BossActivator>();

        m_Tweener.Kill(false);
        m_Tweener = transform.DOMoveX(bossActivator.m_SpawnPosition.position.x - 30.0f, m_MoveSpeed).SetEase(Ease.Linear).OnComplete(MovementStopped).SetSpeedBased(true).SetUpdate(true);
    }

    /// <summary>
    /// Drives at 70% speed toward a target 2500 further on. Its OnComplete, MoveComplete, adds
    /// another 2500 and calls back here. Starting from 1100, the targets run 3600, then 6100 plus
    /// 2500 = 8600, and so on.
    /// </summary>
    public void EndMove()
    {
        print("Vehicle End Move - Check speed here");
        m_EndPosition += 2500.0f;

        m_Tweener.Kill(false);
        m_Tweener = transform.DOMoveX(m_EndPosition, m_MoveSpeed * 0.7f).SetEase(Ease.Linear).OnComplete(MoveComplete).SetSpeedBased(true).SetUpdate(true);
    }

    /// <summary>
    /// Nudges the vehicle 10 units forward at 70% speed, with no completion callback.
    /// </summary>
    public void VehicleMidMove()
    {
        print("Vehicle Mid Move - Check speed here");
        m_Tweener.Kill(false);
        m_Tweener = transform.DOMoveX(transform.position.x + 10.0f, m_MoveSpeed * 0.7f).SetEase(Ease.Linear).SetSpeedBased(true).SetUpdate(true);
    }

    /// <summary>
    /// Smoke switches before the Game check, so without a Game instance only the smoke changes. The
    /// target is level end minus start plus 100; for example, start 200 and end 1200 give 1100.
    /// Unlike the other moves, this tween has no SetUpdate(true), so it follows Time.timeScale.
    /// </summary>
    public void StartAutoMovement()
    {
        print("Vehicle Start Movement");

        RunningSmokeOn();
        IdleSmokeOff();

        if(Game.Instance == null)
        {
            return;
        }

        m_EndPosition = PartInfo.Instance.m_InfoDefines[Game.Instance.m_CurrentLevelIndex].m_EndPosition - PartInfo.Instance.m_InfoDefines[Game.Instance.m_CurrentLevelIndex].m_StartPosition;
        m_EndPosition += 100.0f;

        m_Tweener.Kill(false);
        m_Tweener = transform.DOMoveX(m_EndPosition, m_MoveSpeed).SetEase(Ease.Linear).OnComplete(MoveComplete).SetSpeedBased(true);
    }

    /// <summary>
    /// A value of -1 means keep the current speed. The new speed only applies to tweens created
    /// afterwards.
    /// </summary>
    public void Restart(float newMoveSpeed)
    {
      if (newMoveSpeed != -1.0f)
        {
            m_MoveSpeed = newMoveSpeed;
        }
    }

    /// <summary>
    /// Setting timeScale to 0 freezes the tween without killing it, so ResumeMovement can continue
    /// from the same point.
    /// </summary>
    public void PauseMovement()
    {
        if (m_Tweener != null)
        {
            m_Tweener.timeScale = 0;
        }

        IdleSmokeOn();
        RunningSmokeOff();
    }

    /// <summary>
    /// If the tween is missing, or was killed or finished (IsActive is false), StartAutoMovement
    /// builds a new one and recomputes the target from level data.
    /// </summary>
    public void ResumeMovement()
    {
        if (m_Tweener != null)
        {
            m_Tweener.timeScale = 1;
            if (m_Tweener.IsActive() == false)
            {
                StartAutoMovement();
            }
        }
        else
        {
            StartAutoMovement();
        }

        IdleSmokeOff();
        RunningSmokeOn();
    }

    /// <summary>
    /// OnComplete target of BossMove. It requires Game.Instance to be non-null.
    /// </summary>
    public void MovementStopped()
    {        
        IdleSmokeOn();
        RunningSmokeOff();
        Game.Instance.StopAllMotion();
    }

    /// <summary>
    /// Game is told only while the game is not over, but the drive always continues through
    /// EndMove.
    /// </summary>
    void MoveComplete()
    {
        print("Vehicle Move Complete");

        if (Game.Instance.m_GameOver == false)
        {
            Game.Instance.MoveComplete();
        }

        m_EndPosition += 2500.0f;

        EndMove();
    }

    public ParticleSystem m_ExplosionEffect;

    /// <summary>
    /// Part tweens are killed first so the new ones don't fight the looping ones from AnimateAuto.
    /// The wheels move to AutoBottom's parent so they stop following its tilt and drop. The gun
    /// connector snaps to 5° and then swings to -5° and back forever, with 2 s per leg.
    /// </summary>
    void Explode()
    {
        Vector3 angle = Vector3.zero;
        float duration = 0.3f;
        Ease ease = Ease.OutBounce;

        m_ExplosionEffect.Play();
        m_LeftWheel.transform.DOKill(false);
        m_RightWheel.transform.DOKill(false);
        m_AutoBottom.transform.DOKill(false);
        m_AutoTop.transform.DOKill(false);
        m_GunConnector.transform.DOKill(false);

        m_LeftWheel.transform.parent = m_AutoBottom.transform.parent;
        m_RightWheel.transform.parent = m_AutoBottom.transform.parent;

        angle.z = -20.0f;
        m_LeftWheel.transform.DOLocalRotate(angle, duration).SetEase(ease).SetUpdate(true);
        angle.z = 20.0f;
        m_RightWheel.transform.DOLocalRotate(angle, duration).SetEase(ease).SetUpdate(true);
        m_RightWheel.transform.DOLocalMoveX(1.1f, duration).SetEase(ease).SetUpdate(true);

        angle.z = 5.0f;
        m_AutoBottom.transform.DOLocalRotate(angle, duration).SetEase(ease).SetUpdate(true);
        m_AutoBottom.transform.DOLocalMoveY(-0.15f, duration).SetEase(ease).SetUpdate(true);

        angle.z = -20.0f;
        m_AutoTop.transform.DOLocalRotate(angle, duration).SetEase(ease).SetUpdate(true);
        m_GunConnector.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 5.0f);

        angle.z = -5.0f;
        m_GunConnector.transform.DOLocalRotate(angle, 2.0f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic).SetUpdate(true);

        m_Sam.SamDown();
    }

    /// <summary>
    /// Undoes Explode. The wheels return under AutoBottom and tween over 0.5 s to their rest local
    /// positions. The vector named angle is reused here for positions, and its z stays 0.
    /// </summary>
    public void Assemble()
    {
        Vector3 angle = Vector3.zero;

        m_LeftWheel.transform.DOKill(false);
        m_RightWheel.transform.DOKill(false);
        m_AutoBottom.transform.DOKill(false);
        m_AutoTop.transform.DOKill(false);
        m_GunConnector.transform.DOKill(false);

        m_LeftWheel.transform.parent = m_AutoBottom.transform;
        m_RightWheel.transform.parent = m_AutoBottom.transform;

        m_LeftWheel.transform.DOLocalRotate(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        m_RightWheel.transform.DOLocalRotate(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);

        angle.x = -0.45f;
        angle.y = -0.408f;        
        m_LeftWheel.transform.DOLocalMove(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        angle.x = 1.074f;
        angle.y = -0.532f;
        m_RightWheel.transform.DOLocalMove(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);

        angle.x = 0.0f;
        angle.y = 0.0f;
        m_AutoBottom.transform.DOLocalMove(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        m_AutoBottom.transform.DOLocalRotate(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);

        m_AutoTop.transform.DOLocalRotate(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);
        m_GunConnector.transform.DOLocalRotate(angle, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true);

        m_Sam.SamUp();
    }

    public void OnEnable()
    {
        // OnDisable removes this same handler, so a disabled vehicle doesn't react to config
        // updates.
        Config.OnConfigUpdated += SetDamageMultiplier;
    }

    public void OnDisable()
    {
        Config.OnConfigUpdated -= SetDamageMultiplier;
    }

    /// <summary>
    /// Holds 0.3 until SetDamageMultiplier first reads the config.
    /// </summary>
    public float m_DamageMultiplier = 0.3f;

    public void SetDamageMultiplier()
    {
        // The key joins the level name with "_damagemultiplier" under the "vehicle" section. Both
        // Config.Instance and Game.Instance must exist.
        m_DamageMultiplier = Config.Instance.GetFloatValue("vehicle", Game.Instance.GetLevelName() + "_damagemultiplier");
    }

    void Start()
    {
        // The multiplier is read first, then the UI and damage state are synced to the starting
        // health.
        SetDamageMultiplier();

        FixHealthLevel();        
    }    

    public void AnimateAutoNonLoop()
    {
        // Sinks over 0.3 s and rises over 0.1 s.
        AnimateAuto(false, 0.3f, 0.1f, 1.0f);
    }

    /// <summary>
    /// timeScale multiplies each duration, so values above 1 slow the bob down.
    /// </summary>
    public void AnimateAutoLoop(float timeScale = 1.0f)
    {
        AnimateAuto(true, 0.1f, 0.1f, timeScale);
    }

    public void IdleSmokeOn()
    {
        // The smoke is switched by activating its GameObject rather than by calling Play or Stop.
        m_IdleSmoke.gameObject.SetActive(true);
    }

    public void IdleSmokeOff()
    {
        m_IdleSmoke.gameObject.SetActive(false);
    }

    public void RunningSmokeOn()
    {
        m_RunningSmoke.gameObject.SetActive(true);        
    }

    public void RunningSmokeOff()
    {
        m_RunningSmoke.gameObject.SetActive(false);        
    }

    // SetUpdate() we can allow it to built mode
    public void AnimateAuto(bool loop, float downTime, float upTime, float timeScale = 1.0f)
    {        
        // In the loop branch, downTime and upTime are ignored, and in the other branch timeScale
        // is ignored.
        Vector3 angle = Vector3.zero;

        if (loop)
        {
            float duration = 0.1f;
            Ease ease = Ease.Linear;

            // Killing the old tweens and snapping the top to (0.04, 0.79) and the bottom to zero
            // gives the yoyo a fixed rest point. Without this, each restart would drift from
            // wherever the last tween left the part.
            m_AutoTop.transform.DOKill(false);
            m_AutoBottom.transform.DOKill(false);
            m_LeftWheel.transform.DOKill(false);
            m_RightWheel.transform.DOKill(false);
            m_String.transform.DOKill(false);
            m_Exhaust.transform.DOKill(false);

            m_AutoTop.transform.localPosition = new Vector3(0.04f, 0.79f, 0.0f);
            m_AutoBottom.transform.localPosition = Vector3.zero;


            // Each part swings between rest and offset with a half-cycle of 0.1 × timeScale; a
            // timeScale of 2 gives 0.2 s.
            m_AutoTop.transform.DOLocalMoveY(0.74f, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            m_AutoBottom.transform.DOLocalMoveY(0.01f, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);

            angle.z = -2.0f;
            m_LeftWheel.transform.DOLocalRotate(angle, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 2.0f;
            m_RightWheel.transform.DOLocalRotate(angle, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 2.5f;
            m_String.transform.DOLocalRotate(angle, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 5.0f;
            m_Exhaust.transform.DOLocalRotate(angle, duration * timeScale).SetEase(ease).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
        }
        else
        {
            // Existing tweens are not killed here. Each part gets a yoyo toward its down pose,
            // plus a second yoyo on the same property toward its up pose, delayed by twice
            // downTime. With 0.3/0.1, that second tween starts at 0.6 s.
            Ease downEase = Ease.InCirc;
            Ease upEase = Ease.OutCirc;

            m_AutoTop.transform.DOLocalMoveY(0.77f, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            m_AutoTop.transform.DOLocalMoveY(0.79f, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);

            m_AutoBottom.transform.DOLocalMoveY(0.01f, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            m_AutoBottom.transform.DOLocalMoveY(0.0f, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);

            angle.z = -2.0f;
            m_LeftWheel.transform.DOLocalRotate(angle, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 0.0f;
            m_LeftWheel.transform.DOLocalRotate(angle, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);

            angle.z = 2.0f;
            m_RightWheel.transform.DOLocalRotate(angle, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 0.0f;
            m_RightWheel.transform.DOLocalRotate(angle, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);

            angle.z = 2.5f;
            m_String.transform.DOLocalRotate(angle, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 3.0f;
            m_String.transform.DOLocalRotate(angle, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);

            angle.z = 10.0f;
            m_Exhaust.transform.DOLocalRotate(angle, downTime).SetEase(downEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            angle.z = 0.0f;
            m_Exhaust.transform.DOLocalRotate(angle, upTime).SetEase(upEase).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetDelay(downTime + downTime);
        }
    }
    
    /// <summary>
    /// Only clears the flag and swaps the smoke; no movement tween is created here.
    /// </summary>
    public void StartMovement()
    {
        m_StopMovement = false;

        IdleSmokeOff();
        RunningSmokeOn();
    }

    public void StopMovement()
    {
        print("Vehicle Stop Movement");

        m_StopMovement = true;

        IdleSmokeOn();
        RunningSmokeOff();

        // Killing without completing skips OnComplete. m_Tweener still points at the dead tween,
        // and ResumeMovement detects this through IsActive.
        transform.DOKill(false);
    }

    void CheckHealthAndDie()
    {
        if(Game.Instance.m_GameOver == true)
        {
            return;
        }

        // Exact equality works because TakeDamage clamps health to the range 0 to max before
        // calling here.
        if(m_Health == 0)
        {
            Death();
            SoundManager.Instance.PlayClip(SoundManager.eSounds.SOUND_AUTO_CRASH );

             if (Game.Instance != null)
             {
                 Game.Instance.Gameover(true);
             }
        }
    }

    public void ResetHealth()
    {
        m_Health = m_MaxHealth;

        FixHealthLevel();        
    }

    public void Death()
    {
        // The flag is set before Explode runs.
        m_Destroyed = true;
        
        Explode();

        PauseMovement();
    }

    public void Respawn()
    {
        // The loop animations are rescheduled for 0.5 s, matching Assemble's 0.5 s tweens. The
        // loop branch of AnimateAuto kills part tweens, so starting it sooner would cut the
        // reassembly short.
        Assemble();
        CancelInvoke("AutoAnimateLoop");
        Invoke("AutoAnimateLoop", 0.5f);
        CancelInvoke("SamAnimationLoop");
        Invoke("SamAnimationLoop", 0.5f);

        m_TotalDamageTaken = 0;
        AddHealth(m_MaxHealth);
        
        m_Destroyed = false;
    }

    void SetAuto()
    {
        switch (m_AutoType)
        {
            case AutoType.AUTO_LAND:
            break;

            case AutoType.AUTO_WATER:
            break;

            case AutoType.AUTO_SKY:
            break;
        }
    }

    /// <summary>
    /// The type currently in m_AutoType picks the activator set; indices 0 to the damage state are
    /// shown.
    /// </summary>
    public void SetCurrentDamageState()
    {
        for (int ii = 0; ii < 6; ++ii)
        {
            GameObject activator = m_DamageStates[(int)m_AutoType].m_Activators[ii];
            if (activator != null)
            {
                activator.SetActive(ii <= m_CurrentDamageState);
            }
        }
    }

    public void InitAuto()
    {
        // Passing true includes inactive children, so parts hidden by damage states are reset too.
        PositionResetter[] resetter = GetComponentsInChildren<PositionResetter>(true);

        for (int ii = 0; ii < resetter.Length; ++ii)
            resetter[ii].Init();

        SetAuto();

        FixHealthLevel();
        m_TotalDamageTaken = 0;

        m_GlowColor = new Color(1.0f, 0.4f, 0.4f);
    }

    /// <summary>
    /// Depends on Time.deltaTime, so it must be called every frame to pulse. At 25/100 health:
    /// ratio 0.25, speed 1.25, green and blue 0.05, and alpha 0.75 × (1 − timer). At full health,
    /// alpha is 0 and the glow can't be seen.
    /// </summary>
    public void Glow()
    {
        float healthRatio = (float)m_Health / m_MaxHealth;
        healthRatio = Mathf.Clamp01(healthRatio);

        m_IncSpeed = 0.5f + (1.0f - healthRatio); // calculate speed depending on health

        m_GlowColor.g = 0.2f * healthRatio;
        m_GlowColor.b = 0.2f * healthRatio;
        m_GlowColor.a = (1.0f - healthRatio) * (1.0f - m_Timer);

        m_Timer += m_IncSpeed * Time.deltaTime;
        if (m_Timer > 1.0) // loop over
        {
            m_Timer = 0;
        }

        m_BackGlow.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(4, 4, 4), m_Timer);
        m_BackGlow.color = m_GlowColor;

    }

    /// <summary>
    /// Negative amounts also work, and the result is clamped. It never calls CheckHealthAndDie, so
    /// dropping health this way can't trigger Death.
    /// </summary>
    public void AddHealth(int amount)
    {
        m_Health += amount;

        m_Health = Mathf.Clamp(m_Health, 0, m_MaxHealth);
        FixHealthLevel();        
    }

    public float GetHealthPercentage()
    {
        float ratio = (float)m_Health / m_MaxHealth;
        ratio = Mathf.Clamp(ratio, 0.0f, 1.0f);
        return ratio;
    }

    /// <summary>
    /// Holds O_TOTAL until the first damaging hit records an object.
    /// </summary>
    public DynamicLoader.eObjectName m_LastDamager = DynamicLoader.eObjectName.O_TOTAL;

    void  OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Effects"))
        {
            print("Here");
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Ground and other vehicles are ignored; any other solid contact goes through the trigger
        // logic.
        if (collision.collider.CompareTag("Ground") == true || collision.collider.CompareTag("Auto") == true)
        {
            return;
        }

        OnTriggerEnter2D(collision.collider);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Re-runs the enter logic on every physics step while overlapping, so an obstacle that
        // stays in contact keeps dealing damage.
        OnTriggerEnter2D(other);
    }

    void OnTriggerEnter2D(Collider2D other)
    {    
        if (other.tag == "Obstacles")
        {
            Obstacle obstacle = other.GetComponent<Obstacle>();

            if (obstacle != null)
            {
                ObjectIDCard objectID = obstacle.GetComponent<ObjectIDCard>();
                if (objectID == null)
                {
                    // If the obstacle has no ObjectIDCard, the one on the vehicle's own parent is
                    // used instead.
                    objectID = this.GetComponentInParent<ObjectIDCard>(); 
                }
                
                TakeDamage(obstacle.m_Damage, objectID.m_ObjectID);
            }
        }
        else if (other.tag == "Enemy")
        {            
            Enemy enemy = other.GetComponent<Enemy>();

            // Assumes any collider tagged Enemy carries an Enemy component.
            enemy.HitAuto();
        }
    }
    
    public void TakeDamage(int damage, DynamicLoader.eObjectName damageObject)
    {
        if (m_TakeDamage == false)
        {
            return;
        }

        if (m_ShieldOn == true)
        {
            return;
        }        

        if (Game.Instance.m_GameOver == true)
        {
            return;
        }

        // The vibration comes before the first-town-level check, so that level vibrates but takes
        // no damage.
        Handheld.Vibrate();

        if (Game.Instance.m_Level == LevelSelect.eLevels.LEVEL_TOWN && Game.Instance.m_CurrentLevelIndex == 0)
        {
            return;
        }
        
        // The cast to int truncates. With a multiplier of 0.3, 10 damage becomes 3, but 3 damage
        // gives 0.9, which truncates to 0, so the unscaled 3 is used.
        int scaledDamage = (int)(m_DamageMultiplier * damage);

        if (scaledDamage != 0)
        {
            damage = scaledDamage;
        }

        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("z", 0.7f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        
        m_TotalDamageTaken += damage;
        m_Health -= damage;
        m_LastDamager = damageObject;

        m_DamageEffect.Play();

        Game.Instance.CameraShake();

        m_Health = Mathf.Clamp(m_Health, 0, m_MaxHealth);
        FixHealthLevel();

        CheckHealthAndDie();
    }

    void Update()
    {
        // Releasing B resumes movement.
        if(Input.GetKeyUp(KeyCode.B))
        {
            ResumeMovement();
        }
    }

    public void HitGasPipe()
    {
        // Shakes for 2 s with strength 90, vibrato 10 and randomness 90. Without SetUpdate(true),
        // this follows Time.timeScale.
        transform.DOShakeRotation(2.0f, 90.0f, 10, 90.0f);
    }

    public void FixHealthLevel()
    {
        if (GUIController.Instance != null)
        {
            GUIController.Instance.UpdateHealthBorder(GetHealthPercentage());
        }

        if (HealthBar.Instance != null)
        {
            HealthBar.Instance.SetBar(m_Health, m_MaxHealth);
        }

        // delta is the share of health lost. For example, 15/100 gives 0.85 and state 4, and
        // 50/100 gives 0.5 and state 2. Because the comparisons are strict, exactly 0.8 gives
        // state 3.
        float delta = 1.0f - GetHealthPercentage();

        if (delta > 0.9f)
            m_CurrentDamageState = 5;
        else if (delta > 0.8f)
            m_CurrentDamageState = 4;
        else if (delta > 0.6f)
            m_CurrentDamageState = 3;
        else if (delta > 0.4f)
            m_CurrentDamageState = 2;
        else if (delta > 0.2f)
            m_CurrentDamageState = 1;
        else
            m_CurrentDamageState = 0;
        
        SetCurrentDamageState();
    }

    public Transform m_ChickenSlot;
}
