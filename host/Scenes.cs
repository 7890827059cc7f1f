using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The project's scenes, layers and prefabs, built in code as Unity would load them from its scene
// and prefab files. Art is one blank sprite.
public static class Scenes
{
    public static readonly string[] Worlds = { "Town", "Ocean", "Forest", "City", "Sky" };
    public const int AutoLayer = 8, EnemyLayer = 9, EnemyBulletLayer = 10, ObstaclesLayer = 11;

    static List<GameObject> s_Roots = new List<GameObject>();
    static Sprite s_Blank;
    static GameObject s_Spawner, s_Bullet, s_PlantBullet, s_AutoImage;
    static GameObject[] s_Templates, s_Explosions;

    public static void RegisterAll()
    {
        LayerMask.Define(AutoLayer, "Auto");
        LayerMask.Define(EnemyLayer, "Enemy");
        LayerMask.Define(EnemyBulletLayer, "EnemyBullet");
        LayerMask.Define(ObstaclesLayer, "Obstacles");
        s_Blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        Prefabs();
        Application.RegisterScene("Main Menu", MainMenu);
        Application.RegisterScene("Loading", Loading);
        for (int i = 0; i < Worlds.Length; i++)
        {
            LevelSelect.eLevels world = (LevelSelect.eLevels)(i + 1);
            Application.RegisterScene(Worlds[i], () => Level(world));
        }
    }

    // ---- generic helpers ----

    // A child of parent, or a scene root that stays inactive (no Awake) until End() as in a scene load.
    public static GameObject Make(string name, Transform parent, params Type[] comps)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            s_Roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent, false);
        }
        if (parent is RectTransform || Array.Exists(comps, t => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t)))
        {
            go.AddComponent<RectTransform>();
        }
        foreach (Type t in comps)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static T Add<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        GameObject go = Make(name, parent, typeof(T));
        foreach (Type t in more)
        {
            go.AddComponent(t);
        }
        return go.GetComponent<T>();
    }

    // A UI button with its image; the scene's persistent onClick listener is the action.
    public static Button Btn(string name, Transform parent, Action onClick)
    {
        Button b = Add<Button>(name, parent, typeof(Image));
        if (onClick != null)
        {
            b.onClick.AddListener(() => onClick());
        }
        return b;
    }

    static GameObject Prefab(string name, params Type[] comps)
    {
        GameObject go = Engine.CreatePrefab(name);
        foreach (Type t in comps)
        {
            go.AddComponent(t);
        }
        return go;
    }

    static void Begin()
    {
        s_Roots = new List<GameObject>();
        if (Config.Instance == null)
        {
            Make("Managers", null, typeof(Config), typeof(AnalyticsManager), typeof(IAPManager));
        }
        GameObject sound = Make("SoundManager", null, typeof(SoundManager), typeof(LocalisationManager));
        for (int i = 0; i < (int)SoundManager.eSounds.SOUND_TOTAL; i++)
        {
            sound.AddComponent<AudioSource>();
        }
        sound.GetComponent<SoundManager>().m_Sounds = sound.GetComponents<AudioSource>();
    }

    static void End()
    {
        foreach (GameObject root in s_Roots)
        {
            root.SetActive(true);
        }
        s_Roots = new List<GameObject>();
    }

    static Sprite[] Sprites(int n)
    {
        return Array.ConvertAll(new int[n], i => s_Blank);
    }

    static Image[] Imgs(string name, Transform parent, int n)
    {
        Image[] images = new Image[n];
        for (int i = 0; i < n; i++)
        {
            images[i] = Add<Image>(name + i, parent);
        }
        return images;
    }

    static T Scr<T>(string name, Transform parent) where T : Screens
    {
        T screen = Add<T>(name, parent);
        screen.gameObject.SetActive(false);
        return screen;
    }

    static LanguageChanger Lang(string name, Transform parent)
    {
        LanguageChanger l = Add<LanguageChanger>(name, parent, typeof(Image));
        LanguageChanger.MatterItemsCollection items = new LanguageChanger.MatterItemsCollection { m_MatterItem = s_Blank, m_MatterItems = Sprites(10) };
        l.m_MatterItemsCollection = new[] { items, items };
        return l;
    }

    static LanguageChanger[] Texts(Transform parent)
    {
        return Array.ConvertAll(Worlds, w => Lang(w + "Text", parent));
    }

    static LivesWidget Lives(Transform parent)
    {
        LivesWidget w = Add<LivesWidget>("LivesWidget", parent, typeof(Image));
        w.m_LivesText = Add<Text>("LivesText", w.transform);
        return w;
    }

    static ParticleSystem Particles(string name, Transform parent, bool playOnAwake)
    {
        ParticleSystem ps = Add<ParticleSystem>(name, parent);
        ps.playOnAwake = playOnAwake;
        ps.loop = playOnAwake;
        ps.duration = ps.startLifetime = 0.5f;
        return ps;
    }

    static void Trigger(string name, string tag, Transform parent, Vector3 local, Vector2 size)
    {
        BoxCollider2D box = Add<BoxCollider2D>(name, parent);
        box.isTrigger = true;
        box.size = size;
        box.gameObject.tag = tag;
        box.transform.localPosition = local;
    }

    static ScreenTransitionController.ScreenDefine Def(ScreenTransitionController.eScreen screen, Screens obj)
    {
        return new ScreenTransitionController.ScreenDefine { m_Screen = screen, m_ScreenObject = obj };
    }

    static Camera Cam()
    {
        Camera cam = Add<Camera>("Main Camera", null);
        cam.gameObject.tag = "MainCamera";
        cam.orthographicSize = 10f;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    // ---- prefabs (project assets) ----

    static void Prefabs()
    {
        s_Spawner = Prefab("ObjectSpawner", typeof(ObjectSpawner));
        s_AutoImage = Prefab("AutoImage", typeof(RectTransform), typeof(Image));

        s_Bullet = Prefab("Bullet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet));
        s_Bullet.tag = "PlayerBullet";
        s_Bullet.GetComponent<Rigidbody2D>().gravityScale = 0f;
        s_Bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        s_Bullet.GetComponent<Bullet>().m_ImpulseForce = 40f;
        s_Bullet.GetComponent<Bullet>().m_ExplosionEffectsInfo = new Bullet.ExplosionEffectsExtended[0];

        s_PlantBullet = Prefab("PlantBullet", typeof(BoxCollider2D), typeof(PlantBullet));
        s_PlantBullet.layer = EnemyBulletLayer;
        s_PlantBullet.GetComponent<BoxCollider2D>().isTrigger = true;
        s_PlantBullet.GetComponent<PlantBullet>().m_Delete = false;
        Particles("Smoke", s_PlantBullet.transform, false);

        s_Explosions = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            s_Explosions[i] = Prefab("Explosion" + i, typeof(ExplosionEffect));
            Particles("Burst", s_Explosions[i].transform, false);
        }

        // The map objects the maps place (DynamicLoader.eObjectName 0..3).
        GameObject plant = Template("Plant", DynamicLoader.eObjectName.O_PLANT, "Enemy", EnemyLayer, typeof(Rigidbody2D), typeof(Plant), typeof(ClipEvent));
        plant.GetComponent<Plant>().m_BulletSpawnPosition = Make("BulletSpawn", plant.transform).transform;
        plant.GetComponent<Plant>().m_ExplosionEffect = ExplosionEffect.eExplosionEffect.EFFECT_PLANT_BULLET_EXPLOSION;
        plant.GetComponent<ClipEvent>().m_Function = "Fire";

        GameObject rat = Template("Rat", DynamicLoader.eObjectName.O_RAT, "Enemy", EnemyLayer, typeof(Rigidbody2D), typeof(Minion));

        GameObject crate = Template("Crate", DynamicLoader.eObjectName.O_BREAKABLE_CRATE, "Breaker", 0, typeof(SpriteRenderer), typeof(Breaker));
        Breaker breaker = crate.GetComponent<Breaker>();
        breaker.m_WholeSprite = crate.GetComponent<SpriteRenderer>();
        breaker.m_Broken = true;
        breaker.m_Pieces = new[] { Add<Rigidbody2D>("Piece0", crate.transform), Add<Rigidbody2D>("Piece1", crate.transform) };
        Array.ForEach(breaker.m_Pieces, p => p.isKinematic = true);

        GameObject blockade = Template("WoodBlockade", DynamicLoader.eObjectName.O_WOOD_BLOCKADE, "Obstacles", ObstaclesLayer, typeof(Obstacle));
        blockade.GetComponent<Obstacle>().m_Damage = 20;

        s_Templates = new[] { plant, rat, crate, blockade };
        foreach (GameObject go in new[] { plant, rat })
        {
            go.GetComponent<Rigidbody2D>().isKinematic = true;
            go.GetComponent<Enemy>().m_MovePatterns = new Enemy.MovePattern[0];
        }

        // Spell prefabs SpellManager.GetSpell loads by name, e.g. "Spells/TRIPLE FIRE".
        for (SpellManager.eSpells s = 0; s < SpellManager.eSpells.SPELL_TOTAL; s++)
        {
            GameObject spell = Prefab("Spell " + s, typeof(Spells));
            spell.GetComponent<Spells>().m_SpellType = s;
            spell.GetComponent<Spells>().m_Order = new Spells.SpellsDefine[0];
            Resources.Register("Spells/" + s.ToString().Remove(0, 6).Replace('_', ' '), spell);
        }
    }

    static GameObject Template(string name, DynamicLoader.eObjectName id, string tag, int layer, params Type[] comps)
    {
        GameObject go = Prefab(name, typeof(ObjectIDCard), typeof(BoxCollider2D));
        go.GetComponent<ObjectIDCard>().m_ObjectID = id;
        go.GetComponent<BoxCollider2D>().isTrigger = tag == "Enemy";
        go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        go.tag = tag;
        go.layer = layer;
        foreach (Type t in comps)
        {
            go.AddComponent(t);
        }
        return go;
    }

    // ---- scenes ----

    static void MainMenu()
    {
        Begin();
        Cam();
        MainMenuController menu = Add<MainMenuController>("MainMenuController", null);
        ScreenTransitionController stc = Add<ScreenTransitionController>("Canvas", null, typeof(RectTransform));
        Screens main = Scr<Screens>("MainMenuScreen", stc.transform);
        Btn("PlayButton", main.transform, menu.PlayClicked);
        Btn("WorkshopButton", main.transform, menu.WorkshopClicked);
        Btn("StoreButton", main.transform, menu.StoreClicked);
        Btn("SettingsButton", main.transform, menu.SettingsClicked);
        Btn("CreditsButton", main.transform, menu.CreditsClicked);
        LevelSelect select = LevelSelectScreen(stc.transform);
        Btn("BackButton", select.transform, menu.BackClicked);
        Credits credits = Scr<Credits>("CreditsScreen", stc.transform);
        Btn("CloseButton", credits.transform, credits.CloseClicked);
        Btn("FacebookButton", credits.transform, credits.FacebookClicked);
        stc.m_Screens = new[]
        {
            Def(ScreenTransitionController.eScreen.MAIN_MENU, main),
            Def(ScreenTransitionController.eScreen.LEVEL_SELECT, select),
            Def(ScreenTransitionController.eScreen.CREDITS, credits),
            Def(ScreenTransitionController.eScreen.WORK_SHOP, Workshop(stc.transform)),
            Def(ScreenTransitionController.eScreen.STORE, Store(stc.transform)),
            Def(ScreenTransitionController.eScreen.SETTINGS, Settings(stc.transform, stc)),
        };
        End();
    }

    static LevelSelect LevelSelectScreen(Transform canvas)
    {
        LevelSelect select = Scr<LevelSelect>("LevelSelectScreen", canvas);
        select.m_ScrollContent = Make("ScrollContent", select.transform).transform;
        select.m_Levels = new LevelBase[Worlds.Length];
        for (int w = 0; w < Worlds.Length; w++)
        {
            LevelBase map = Add<LevelBase>(Worlds[w] + "Map", select.m_ScrollContent);
            map.transform.localPosition = new Vector3(w * select.m_WorldSpacing, 0f, 0f);
            map.m_Level = (LevelSelect.eLevels)(w + 1);
            map.m_BossActive = map.m_BossInactive = s_Blank;
            map.m_BossImage = Add<Image>("Boss", map.transform);
            map.m_BossTextImage = Add<Image>("BossText", map.transform);
            map.m_Glow = Add<Image>("Glow", map.transform);
            map.m_LevelIndicatorParent = map.transform;
            map.m_LevelSelectFlag = Add<LevelSelectFlag>("Flag", map.transform, typeof(Image));
            map.m_ConnectionDefines = new LevelBase.ConnectionDefine[8];
            for (int i = 0; i < 8; i++)
            {
                GameObject dots = Make("Dots" + i, map.transform);
                map.m_ConnectionDefines[i] = new LevelBase.ConnectionDefine
                {
                    // Stage buttons are named "<World><stage>", e.g. "Town1"; LevelSelect.Start wires them.
                    m_LevelButton = Btn(Worlds[w] + (i + 1), map.transform, null),
                    m_LevelButtonViewPosition = i * 2f,
                    m_Intermediates = Array.ConvertAll(Imgs("Dot", dots.transform, 2), d => d.transform),
                    m_DotsParent = dots,
                };
            }
            select.m_Levels[w] = map;
        }
        return select;
    }

    // The workshop: one StoreItem per spell ("SPELL_WAVE"...) and the three loadout slots ("Slot1"...).
    static CraftingLab Workshop(Transform canvas)
    {
        CraftingLab lab = Scr<CraftingLab>("WorkshopScreen", canvas);
        Transform t = lab.transform;
        lab.m_TitleText = Add<Image>("Title", t);
        lab.m_CloseButton = Btn("CloseButton", t, lab.ClickedCancel);
        lab.m_DebugUnlockAllSpellsToggle = Add<Toggle>("UnlockAllToggle", t);
        lab.m_PickedRedGlow = Add<Image>("PickedRedGlow", t).rectTransform;
        lab.m_PickedRedGlow.gameObject.SetActive(false);
        lab.m_SpellSlotParent = Make("SpellList", t).transform;
        lab.m_SpellButtons = new StoreItem[(int)SpellManager.eSpells.SPELL_TOTAL];
        for (int i = 0; i < lab.m_SpellButtons.Length; i++)
        {
            Button b = Btn(((SpellManager.eSpells)i).ToString(), lab.m_SpellSlotParent, null);
            b.transform.localPosition = new Vector3(150f * i, 0f, 0f);
            StoreItem item = b.gameObject.AddComponent<StoreItem>();
            item.m_SpellType = (SpellManager.eSpells)i;
            item.m_SpellIcon = Add<Image>("Icon", b.transform).transform;
            item.m_Lock = Add<Image>("Lock", b.transform).gameObject;
            b.onClick.AddListener(item.Clicked);
            lab.m_SpellButtons[i] = item;
        }
        lab.m_Slots = new WorkshopSpellSlot[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = Btn("Slot" + (i + 1), t, null);
            lab.m_Slots[i] = b.gameObject.AddComponent<WorkshopSpellSlot>();
            lab.m_Slots[i].m_Highlight = Add<Image>("Highlight", b.transform);
            b.onClick.AddListener(lab.m_Slots[i].Clicked);
        }
        return lab;
    }

    // The store: gear packs and the charge (lives) purchases of the persistent IAPManager.
    static GearsPack Store(Transform canvas)
    {
        GearsPack store = Scr<GearsPack>("StoreScreen", canvas);
        Transform t = store.transform;
        store.m_GearPackText = Add<Text>("GearPackText", t);
        store.m_GearPackBoughtNotification = Add<Image>("GearPackBought", t).gameObject;
        store.m_ParentItems = Make("Items", t).transform;
        for (int i = 0; i < 9; i++)
        {
            int pack = i;
            Btn("GearPack" + (i + 1), store.m_ParentItems, () => store.BuyGearPack(pack));
        }
        Btn("Charge50Button", t, () => IAPManager.Instance.Charge50Clicked());
        Btn("Charge100Button", t, () => IAPManager.Instance.Charge100Clicked());
        Btn("ChargeUnlimitedButton", t, () => IAPManager.Instance.ChargeUnlimited());
        Btn("NoAdsButton", t, () => IAPManager.Instance.NoAdsClicked());
        store.m_WatchVideoButton = Btn("WatchVideoButton", t, store.WatchVideoAd);
        store.m_Dial = Add<Image>("Dial", t).gameObject;
        store.m_WatchVideoCountDownText = Add<Text>("WatchVideoCountDownText", t);
        Btn("CancelButton", t, store.ClickedCancel);
        return store;
    }

    static Screens Settings(Transform canvas, ScreenTransitionController stc)
    {
        Screens settings = Scr<Screens>("SettingsScreen", canvas);
        Btn("EnglishButton", settings.transform, () => LocalisationManager.Instance.SetLanguage(0));
        Btn("TamilButton", settings.transform, () => LocalisationManager.Instance.SetLanguage(1));
        Btn("SettingsBackButton", settings.transform, stc.ShowPreviousScreen);
        return settings;
    }

    static void Loading()
    {
        Begin();
        Cam();
        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        LevelExplanation explanation = Add<LevelExplanation>("LevelExplanation", canvas);
        InbetweenController slides = Add<InbetweenController>("InbetweenController", canvas);
        slides.gameObject.SetActive(false);
        slides.m_SlideImage = Add<Image>("Slide", slides.transform);
        slides.m_SlideSets = Array.ConvertAll(Worlds, w => new InbetweenController.SlideSet { m_Slides = Sprites(3) });
        explanation.m_InbetweenController = slides;
        explanation.m_NextButton = Btn("NextButton", canvas, explanation.NextClicked);
        explanation.m_LoadingSprite = Add<Image>("LoadingSprite", canvas);
        explanation.m_ScreenOn = Add<Image>("ScreenOn", canvas).gameObject;
        explanation.m_LoadingText = Add<Image>("LoadingText", canvas).gameObject;
        explanation.m_LetsGoText = Add<Image>("LetsGoText", canvas).gameObject;
        End();
    }

    static void Level(LevelSelect.eLevels world)
    {
        Begin();
        Game game = Add<Game>("Game", null, typeof(Controller));
        game.m_Level = world;

        PartInfo part = Add<PartInfo>("PartInfo", null);
        part.m_InfoDefines = new PartInfo.InfoDefine[8];
        for (int i = 0; i < 8; i++)
        {
            part.m_InfoDefines[i] = new PartInfo.InfoDefine { m_StartPosition = 1000f * i, m_EndPosition = 1000f * i + 200f };
        }

        DynamicLoader loader = Add<DynamicLoader>("DynamicLoader", null);
        loader.m_MapName = Worlds[(int)world - 1];
        loader.m_PartInfo = part;
        loader.m_ObjectSpawnerPrefab = s_Spawner.GetComponent<ObjectSpawner>();
        loader.m_ObjectDirectory = Array.ConvertAll(s_Templates, t => new DynamicLoader.ObjectDirectory
        {
            m_ObjectName = t.GetComponent<ObjectIDCard>().m_ObjectID,
            m_ObjectPrefab = t,
            m_PreviewImage = s_Blank,
            m_PreviewName = t.name,
        });

        BulletsCollector bullets = Add<BulletsCollector>("BulletsCollector", null);
        bullets.m_ParentTransform = bullets.transform;
        bullets.m_BulletCollections = new[]
        {
            new BulletsCollector.BulletCollection { m_BulletType = EnemyBullet.eBulletType.BULLET_PLANT_BOMB, m_BulletPrefab = s_PlantBullet.GetComponent<EnemyBullet>() },
        };
        bullets.m_ExplosionEffectCollections = Array.ConvertAll(s_Explosions, e => new BulletsCollector.ExplosionEffectCollection
        {
            m_ExplosionType = (ExplosionEffect.eExplosionEffect)Array.IndexOf(s_Explosions, e),
            m_ExplosionPrefab = e.GetComponent<ExplosionEffect>(),
        });

        BoxCollider2D ground = Add<BoxCollider2D>("Ground", null, typeof(Ground));
        ground.gameObject.tag = "Ground";
        ground.size = new Vector2(20000f, 1f);
        ground.transform.position = new Vector3(0f, -2.5f, 0f);
        ground.GetComponent<Ground>().m_Paths = new GameObject[0];

        Vehicle auto = Auto(world);
        game.m_PlayerVehicle = auto;
        LevelCamera(auto);

        ScreenTransitionController stc = Add<ScreenTransitionController>("Canvas", null, typeof(RectTransform));
        SpellManager spells = Add<SpellManager>("SpellManager", null);
        Hud(stc.transform, spells);
        stc.m_Screens = new[]
        {
            Def(ScreenTransitionController.eScreen.PAUSE_MENU, Pause(stc.transform)),
            Def(ScreenTransitionController.eScreen.LEVEL_COMPLETE, Complete(stc.transform)),
            Def(ScreenTransitionController.eScreen.LEVEL_FAILED, Failed(stc.transform)),
            Def(ScreenTransitionController.eScreen.LEVEL_SELECT, LevelSelectScreen(stc.transform)),
            Def(ScreenTransitionController.eScreen.WORK_SHOP, Workshop(stc.transform)),
            Def(ScreenTransitionController.eScreen.STORE, Store(stc.transform)),
            Def(ScreenTransitionController.eScreen.SETTINGS, Settings(stc.transform, stc)),
        };
        End();
    }

    static Vehicle Auto(LevelSelect.eLevels world)
    {
        Vehicle v = Add<Vehicle>("Auto", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        Transform t = v.transform;
        v.gameObject.tag = "Auto";
        v.gameObject.layer = AutoLayer;
        t.position = new Vector3(90f, -1f, 0f);
        v.m_RigidBody = v.GetComponent<Rigidbody2D>();
        // A solid, dynamic body resting on the ground: contacts arrive once as collisions.
        v.m_RigidBody.gravityScale = 0f;
        v.GetComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
        v.m_MoveSpeed = 10f;
        v.m_AutoType = world == LevelSelect.eLevels.LEVEL_OCEAN ? Vehicle.AutoType.AUTO_WATER : world == LevelSelect.eLevels.LEVEL_SKY ? Vehicle.AutoType.AUTO_SKY : Vehicle.AutoType.AUTO_LAND;

        v.m_AutoBottom = Make("AutoBottom", t, typeof(SpriteRenderer));
        v.m_LeftWheel = Make("LeftWheel", v.m_AutoBottom.transform, typeof(SpriteRenderer));
        v.m_RightWheel = Make("RightWheel", v.m_AutoBottom.transform, typeof(SpriteRenderer));
        v.m_AutoTop = Make("AutoTop", t, typeof(SpriteRenderer));
        v.m_AutoTop.transform.localPosition = new Vector3(0.04f, 0.79f, 0f);
        v.m_String = Make("String", v.m_AutoTop.transform, typeof(SpriteRenderer));
        v.m_Exhaust = Make("Exhaust", t, typeof(SpriteRenderer));
        v.m_Sam = Add<Sam>("Sam", v.m_AutoTop.transform, typeof(SpriteRenderer));
        v.m_Sam.m_Hand = Make("Hand", v.m_Sam.transform, typeof(SpriteRenderer)).transform;
        v.m_BackGlow = Add<SpriteRenderer>("BackGlow", t);
        v.m_ChickenSlot = Make("ChickenSlot", t).transform;
        v.m_IdleSmoke = Particles("IdleSmoke", t, true);
        v.m_RunningSmoke = Particles("RunningSmoke", t, true);
        v.m_DamageEffect = Particles("DamageEffect", t, false);
        v.m_ExplosionEffect = Particles("ExplosionEffect", t, false);

        GameObject[] dents = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            dents[i] = Make("Damage" + i, v.m_AutoTop.transform, typeof(SpriteRenderer));
            dents[i].SetActive(false);
        }
        v.m_DamageStates = Array.ConvertAll(new int[3], i => new Vehicle.DamageState { m_Activators = dents });

        GunConnector connector = Add<GunConnector>("GunConnector", v.m_AutoTop.transform);
        v.m_GunConnector = connector.gameObject;
        Gun gun = Add<Gun>("Gun", connector.transform, typeof(SpriteRenderer));
        connector.m_AttachedGun = gun;
        gun.m_RunFireSpawnPosition = Make("RunFireSpawn", gun.transform).transform;
        gun.m_RunFireSpawnPosition.localPosition = new Vector3(1.5f, 0f, 0f);
        gun.m_MuzzleFlash = Particles("MuzzleFlash", gun.transform, false);
        gun.m_BulletPrefab = s_Bullet.GetComponent<Bullet>();
        gun.m_BulletAutoDestroy = false;
        return v;
    }

    static void LevelCamera(Vehicle auto)
    {
        Camera cam = Cam();
        Transform t = cam.transform;
        cam.gameObject.AddComponent<AspectRatioFixer>();
        cam.gameObject.AddComponent<CameraEffectsSpell>();
        SmoothFollow2DInGame follow = cam.gameObject.AddComponent<SmoothFollow2DInGame>();
        follow.m_Target = auto.transform;
        follow.m_Offset = new Vector3(8f, 2f, -10f);
        t.position = auto.transform.position + follow.m_Offset;
        // Edges of the view the map objects react to (StartAction, EndAction, left/right Bounds).
        Trigger("StartAction", "StartAction", t, new Vector3(15f, -1f, 10f), new Vector2(1f, 30f));
        Trigger("EndAction", "EndAction", t, new Vector3(-20f, -1f, 10f), new Vector2(1f, 30f));
        Trigger("BoundsLeft", "Bounds", t, new Vector3(-22f, -1f, 10f), new Vector2(1f, 30f));
        Trigger("BoundsRight", "Bounds", t, new Vector3(24f, -1f, 10f), new Vector2(1f, 30f));

        // The swipe area the player drags up and down to aim and fire, over the whole view.
        GunJoyStick stick = Add<GunJoyStick>("GunJoyStick", t, typeof(BoxCollider2D));
        stick.transform.localPosition = new Vector3(0f, 0f, 1f);
        stick.GetComponent<BoxCollider2D>().isTrigger = true;
        stick.GetComponent<BoxCollider2D>().size = new Vector2(36f, 20f);
        stick.m_GUICamera = cam;
        stick.m_ColorBlender = Add<ColorBlender>("Knob", stick.transform, typeof(SpriteRenderer));
        stick.m_SwipeText = Add<ColorBlender>("SwipeText", stick.transform, typeof(SpriteRenderer));
        stick.m_UpDownText = Add<ColorBlender>("UpDownText", stick.transform, typeof(SpriteRenderer));
        stick.m_UpArrow = Make("UpArrow", stick.transform, typeof(SpriteRenderer));
        stick.m_DownArrow = Make("DownArrow", stick.transform, typeof(SpriteRenderer));
    }

    static void Hud(Transform canvas, SpellManager spells)
    {
        GUIController gui = Add<GUIController>("GUIController", canvas);
        Transform g = Make("GUI", gui.transform).transform;
        gui.m_GUI = g.gameObject;
        gui.m_HealthBorder = Add<ColorBlender>("HealthBorder", g, typeof(Image));
        gui.m_Auto = Make("AutoIcon", g).GetComponent<RectTransform>();
        gui.m_HealthBar = Make("HealthBar", g).GetComponent<RectTransform>();
        gui.m_LevelProgressBar = Make("LevelProgressBar", g).GetComponent<RectTransform>();
        gui.m_Hud = Make("Hud", g).GetComponent<RectTransform>();
        gui.m_Bars = Make("Bars", g).GetComponent<RectTransform>();
        gui.m_NumberSlot = Make("NumberSlot", g).GetComponent<RectTransform>();
        gui.m_SpellButtons = Make("SpellButtons", g).GetComponent<RectTransform>();
        gui.m_MainProgressBar = Add<Image>("MainProgressBar", gui.m_LevelProgressBar);
        gui.m_MainProgressBar.rectTransform.sizeDelta = new Vector2(400f, 20f);
        gui.m_ProgressText = Add<Text>("ProgressText", gui.m_LevelProgressBar);
        gui.m_FlagEnd = Add<Image>("FlagEnd", gui.m_LevelProgressBar);
        gui.m_AutoImagePrefab = s_AutoImage;
        gui.m_PauseButton = Btn("PauseButton", g, gui.ShowPauseMenu).gameObject;
        gui.m_BossIcon = Add<Image>("BossIcon", gui.m_Bars);
        gui.m_BossIconSprites = Sprites(5);
        gui.m_LevelIndexIcon = Add<Image>("LevelIndexIcon", gui.m_Hud);
        gui.m_LevelIndexIconSprites = Sprites(8);
        gui.m_LevelText = Texts(gui.m_Hud);
        gui.m_LivesWidget = Lives(g);
        gui.m_MenuBG = Add<Image>("MenuBG", gui.transform);
        gui.m_MenuFG = Add<Image>("MenuFG", gui.transform);
        gui.m_PausetimerText = Add<Text>("PauseTimerText", gui.transform);
        gui.m_PausetimerText.gameObject.SetActive(false);
        gui.m_Tutorial = Add<Tutorial>("Tutorial", gui.transform);
        gui.m_Tutorial.m_Tutorials = Array.ConvertAll(Imgs("Tutorial", gui.m_Tutorial.transform, 6), i => i.gameObject);
        gui.m_Tutorial.gameObject.SetActive(false);

        HealthBar health = Add<HealthBar>("HealthFill", gui.m_HealthBar, typeof(Image));
        health.m_Bar = health.GetComponent<Image>();
        health.m_HealthText = Add<Text>("HealthText", gui.m_HealthBar);
        health.m_HealthIcon = Add<Image>("HealthIcon", gui.m_HealthBar);

        spells.m_SpellButtonsParent = gui.m_SpellButtons.gameObject;
        spells.m_SpriteCollection = new SpellManager.SpriteCollection[(int)SpellManager.eSpells.SPELL_TOTAL];
        for (int i = 0; i < spells.m_SpriteCollection.Length; i++)
        {
            spells.m_SpriteCollection[i] = new SpellManager.SpriteCollection { m_Sprite = s_Blank, m_SpellType = (SpellManager.eSpells)i };
        }
        spells.m_SpellButtons = new SpellButton[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = Btn("SpellButton" + (i + 1), gui.m_SpellButtons, null);
            SpellButton sb = b.gameObject.AddComponent<SpellButton>();
            sb.m_Base = Add<Image>("Base", b.transform);
            b.onClick.AddListener(sb.Clicked);
            spells.m_SpellButtons[i] = sb;
        }
    }

    static PauseMenu Pause(Transform canvas)
    {
        PauseMenu pause = Scr<PauseMenu>("PauseMenu", canvas);
        Transform t = pause.transform;
        pause.m_RedGlow = Add<Image>("RedGlow", t).gameObject;
        pause.m_LevelIndexImages = Imgs("Stage", t, 8);
        pause.m_LevelText = Texts(t);
        pause.m_LivesWidget = Lives(t);
        Btn("ResumeButton", t, pause.Play);
        Btn("HomeButton", t, pause.Home);
        Btn("RetryButton", t, pause.Reload);
        Btn("SettingsButton", t, pause.SettingsClicked);
        Btn("WorkshopButton", t, pause.WorkshopClicked);
        Transform sure = Make("AreYouSure", t).transform;
        pause.m_AreYouSure = sure.gameObject;
        pause.m_DesignOutline = Add<Image>("DesignOutline", sure);
        pause.m_BlackBG = Add<Image>("BlackBG", sure);
        pause.m_AreYouSureText = Add<Image>("AreYouSureText", sure);
        pause.m_AreYouSureWithoutChargeText = Add<Image>("AreYouSureWithoutChargeText", sure);
        pause.m_YesButton = Btn("YesButton", sure, pause.Yes).image;
        pause.m_YesButtonDot = Add<Image>("YesDot", sure);
        pause.m_NoButton = Btn("NoButton", sure, pause.No).image;
        pause.m_NoButtonDot = Add<Image>("NoDot", sure);
        return pause;
    }

    static LevelCompletionScreen Complete(Transform canvas)
    {
        LevelCompletionScreen done = Scr<LevelCompletionScreen>("LevelCompleteScreen", canvas);
        Transform t = done.transform;
        done.m_BossIcon = Add<Image>("BossIcon", t);
        done.m_BossIconSprites = Sprites(5);
        done.m_RedGlow = Add<Image>("RedGlow", t).gameObject;
        done.m_LevelText = Texts(t);
        done.m_LevelIndexImages = Imgs("Stage", t, 8);
        done.m_ScreenShot = Add<Image>("ScreenShot", t);
        done.m_LivesWidget = Lives(t);
        done.m_LivesAddedText = Lang("LivesAddedText", t).GetComponent<Image>();
        done.m_WinningAuto = Add<Image>("WinningAuto", t).gameObject;
        done.m_DottedRings = Imgs("DottedRing", t, 4);
        done.m_NextButton = Btn("NextButton", t, done.NextLevel).gameObject;
        done.m_HomeButton = Btn("HomeButton", t, done.HomeClicked).gameObject;
        Btn("RetryButton", t, done.ReloadLevel);
        Btn("ShareButton", t, done.ShareClicked);
        Btn("WorkshopButton", t, done.WorkShopClicked);
        return done;
    }

    static LevelFailedScreen Failed(Transform canvas)
    {
        LevelFailedScreen failed = Scr<LevelFailedScreen>("LevelFailedScreen", canvas);
        Transform t = failed.transform;
        failed.m_BossIcon = Add<Image>("BossIcon", t);
        failed.m_LevelText = Texts(t);
        failed.m_PreviewWindow = Add<Image>("PreviewWindow", t);
        failed.m_PreviewImage = Add<Image>("PreviewImage", t);
        failed.m_BossPreviewImage = Add<Image>("BossPreviewImage", t);
        failed.m_RedGlow = Add<Image>("RedGlow", t);
        failed.m_LivesWidget = Lives(t);
        failed.m_ProgressBar = Make("ProgressBar", t);
        failed.m_ProgressText = Add<Text>("ProgressText", failed.m_ProgressBar.transform);
        failed.m_MainProgressBar = Add<Image>("MainProgressBar", failed.m_ProgressBar.transform);
        failed.m_BossProgressBar = Make("BossProgressBar", t);
        failed.m_BossProgressText = Add<Text>("BossProgressText", failed.m_BossProgressBar.transform);
        failed.m_BossMainProgressBar = Add<Image>("BossMainProgressBar", failed.m_BossProgressBar.transform);
        failed.m_BrokenAuto = Add<Image>("BrokenAuto", t);
        Btn("HomeButton", t, failed.HomeClicked);
        Btn("RetryButton", t, failed.RetryClicked);
        return failed;
    }
}

// Stands in for an animation clip's event: while the object is active it calls m_Function every
// m_Time seconds, as the looping clip on the object's Animator would.
public class ClipEvent : MonoBehaviour
{
    public string m_Function;
    public float m_Time = 2f;
    float m_Clock;

    void OnEnable()
    {
        m_Clock = 0f;
    }

    void Update()
    {
        m_Clock += Time.deltaTime;
        if (m_Clock >= m_Time)
        {
            m_Clock -= m_Time;
            SendMessage(m_Function, SendMessageOptions.DontRequireReceiver);
        }
    }
}
