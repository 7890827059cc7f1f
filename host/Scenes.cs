/*
 * Builds the game's scenes, layers and prefabs in code. RegisterAll names four layers, makes two
 * sprites, builds each shared prefab once (these plus the OceanForestEnemies and CitySkyEnemies
 * templates) and registers a builder per scene name. Each builder starts with Begin, makes its
 * roots through Make, which keeps them inactive in s_Roots, wires the components' fields, and
 * closes with End, which activates all roots together so no Awake sees a half-wired scene. Level
 * assembles a stage from the shared prefabs: loader, bullet pools, ground, vehicle, camera,
 * scenery, paths, boss stage and the UI screens.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The project's scenes, layers and prefabs, built in code as Unity would load them from its scene
// and prefab files. Art is one blank sprite, and one named "Tamil" for the Tamil language's text.
public static class Scenes
{
    /// <summary>
    /// Index i is the LevelSelect.eLevels value i + 1 and names both the scene and the map, e.g.
    /// index 3 is "City", level 4; RegisterAll, LevelSelectScreen and Level all rely on this
    /// offset.
    /// </summary>
    public static readonly string[] Worlds = { "Town", "Ocean", "Forest", "City", "Sky" };
    /// <summary>
    /// Named in RegisterAll; the enemy files put their prefabs on these same numbers.
    /// </summary>
    public const int AutoLayer = 8, EnemyLayer = 9, EnemyBulletLayer = 10, ObstaclesLayer = 11;

    /// <summary>
    /// Roots of the scene being built: Begin clears it, Make adds each parentless object, End
    /// activates them and starts an empty list.
    /// </summary>
    static List<GameObject> s_Roots = new List<GameObject>();
    /// <summary>
    /// Two 4x4 sprites that differ only by name; the Tamil one fills the second language's sprites
    /// in Lang.
    /// </summary>
    static Sprite s_Blank, s_Tamil;
    /// <summary>
    /// Built once by Prefabs and shared by every later scene build.
    /// </summary>
    static GameObject s_Spawner, s_Bullet, s_PlantBullet, s_AutoImage;
    static GameObject[] s_Templates, s_Explosions;
    static DecorationSpawnTrigger s_DecorationTrigger;
    static GameObject s_ScoreText, s_Banana, s_BossBomb;

    /// <summary>
    /// Layers are named before Prefabs puts objects on them, and the sprites exist before Prefabs
    /// uses s_Blank; the registered builders run only when their scene is loaded.
    /// </summary>
    public static void RegisterAll()
    {
        LayerMask.Define(AutoLayer, "Auto");
        LayerMask.Define(EnemyLayer, "Enemy");
        LayerMask.Define(EnemyBulletLayer, "EnemyBullet");
        LayerMask.Define(ObstaclesLayer, "Obstacles");
        // A 4x4 texture, its full rect and a centred pivot.
        s_Blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s_Tamil = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s_Blank.name = "Blank";
        s_Tamil.name = "Tamil";
        Prefabs();
        Application.RegisterScene("Main Menu", MainMenu);
        Application.RegisterScene("Loading", Loading);
        for (int i = 0; i < Worlds.Length; i++)
        {
            // A fresh local on each pass gives each closure its own world: pass 3 registers "City"
            // to build level 4.
            LevelSelect.eLevels world = (LevelSelect.eLevels)(i + 1);
            Application.RegisterScene(Worlds[i], () => Level(world));
        }
    }

    // ---- generic helpers ----

    // A child of parent, or a scene root that stays inactive (no Awake) until End() as in a scene load.
    public static GameObject Make(string name, Transform parent, params Type[] comps)
    {
        // A root is deactivated before any component is added, so its Awake and OnEnable wait for
        // End; a child follows its parent's activity.
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            s_Roots.Add(go);
        }
        else
        {
            // worldPositionStays false leaves the child at local zero, on its parent's position.
            go.transform.SetParent(parent, false);
        }
        // UI objects need a RectTransform, added before the components: when the parent already
        // has one, or when a listed component is a Graphic or Selectable, e.g. an Image or a
        // Button. Only comps is checked, so types Add attaches afterwards do not count.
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

    /// <summary>
    /// T alone goes through Make, so whether a RectTransform is added depends on T and the parent;
    /// the extra types follow it, and the T on the new object is returned.
    /// </summary>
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
        // The Image follows the Button; a null action leaves a button for other code to wire, as
        // the stage buttons are.
        Button b = Add<Button>(name, parent, typeof(Image));
        if (onClick != null)
        {
            b.onClick.AddListener(() => onClick());
        }
        return b;
    }

    /// <summary>
    /// Made through Engine.CreatePrefab, outside s_Roots, so End never activates them.
    /// </summary>
    static GameObject Prefab(string name, params Type[] comps) => Engine.CreatePrefab(name, comps);

    static void Begin()
    {
        s_Roots = new List<GameObject>();
        // Managers are made only while no Config exists, so the first scene builds them and later
        // scenes reuse them.
        if (Config.Instance == null)
        {
            Make("Managers", null, typeof(Config), typeof(AnalyticsManager), typeof(IAPManager));
        }
        GameObject sound = Make("SoundManager", null, typeof(SoundManager), typeof(LocalisationManager));
        // One AudioSource per SoundManager.eSounds value below SOUND_TOTAL; m_Sounds collects them
        // in the order added, so entry i is the source for sound i.
        for (int i = 0; i < (int)SoundManager.eSounds.SOUND_TOTAL; i++)
        {
            sound.AddComponent<AudioSource>();
        }
        sound.GetComponent<SoundManager>().m_Sounds = sound.GetComponents<AudioSource>();
    }

    /// <summary>
    /// Activates the roots in creation order once the whole scene is wired; the new list starts the
    /// next build empty.
    /// </summary>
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
        // n references to the one blank sprite, e.g. Sprites(3) gives three entries that are all
        // s_Blank.
        return Array.ConvertAll(new int[n], i => s_Blank);
    }

    static Image[] Imgs(string name, Transform parent, int n)
    {
        // Names run from name0 to name(n-1): Imgs("Stage", t, 8) makes Stage0 to Stage7.
        Image[] images = new Image[n];
        for (int i = 0; i < n; i++)
        {
            images[i] = Add<Image>(name + i, parent);
        }
        return images;
    }

    static T Scr<T>(string name, Transform parent, out Transform t) where T : Screens
    {
        // The screen starts inactive; the out transform is where the builder hangs its parts.
        T screen = Add<T>(name, parent);
        screen.gameObject.SetActive(false);
        t = screen.transform;
        return screen;
    }

    static LanguageChanger Lang(string name, Transform parent)
    {
        // Two collections of ten sprites: entry 0 all blank, entry 1 all the Tamil sprite,
        // matching the 0 and 1 that the settings' language buttons pass to SetLanguage.
        LanguageChanger l = Add<LanguageChanger>(name, parent, typeof(Image));
        LanguageChanger.MatterItemsCollection items = new LanguageChanger.MatterItemsCollection { m_MatterItem = s_Blank, m_MatterItems = Sprites(10) };
        l.m_MatterItemsCollection = new[] { items, new LanguageChanger.MatterItemsCollection { m_MatterItem = s_Tamil, m_MatterItems = Array.ConvertAll(new int[10], i => s_Tamil) } };
        return l;
    }

    static LanguageChanger[] Texts(Transform parent)
    {
        // One per world, named "TownText" to "SkyText".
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
        // Looping effects such as idle smoke play from the start; one-shot ones such as bursts and
        // flashes have looping off and wait to be played. Each lasts 0.5 s.
        ParticleSystem ps = Add<ParticleSystem>(name, parent);
        ps.playOnAwake = playOnAwake;
        ps.loop = playOnAwake;
        ps.duration = ps.startLifetime = 0.5f;
        return ps;
    }

    // A trigger area on its own kinematic body, so what it touches is reported to it, not to a body it
    // rides on (the auto, or the camera while a spell parents it to the auto).
    public static GameObject Area(GameObject go, float w, float h, Vector3 local)
    {
        // The box is a trigger of w by h centred on the object.
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(w, h);
        // A body already on the object, such as a Foe's, is reused; it is made kinematic with no
        // gravity, the position is set last relative to the parent, and the object is returned so
        // a caller can chain, e.g. a tag.
        Rigidbody2D body = go.GetComponent<Rigidbody2D>() ?? go.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = 0f;
        go.transform.localPosition = local;
        return go;
    }

    // A child for each unset GameObject/Transform/component field declared by c's class (one for an
    // array), filled the same way; bullet fields get the given bullet, fields named ...Prefab are left.
    public static void Fill(Component c, Bullet bullet)
    {
        // DeclaredOnly limits the walk to fields c's own class declares; inherited ones, such as
        // the Enemy base's move patterns, are left alone.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Skipped: fields already set, so wiring done before Fill stays; fields Spells
            // declares; GameObject fields named ...Prefab; and fields whose type is neither
            // GameObject nor a component, e.g. floats or sprites.
            if (f.GetValue(c) != null || f.DeclaringType == typeof(Spells) || f.Name.EndsWith("Prefab") && t == typeof(GameObject)
                || (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)))
            {
                continue;
            }
            // A single bullet field gets the given bullet; a bullet array field is set to null.
            if (typeof(Bullet).IsAssignableFrom(t))
            {
                f.SetValue(c, f.FieldType.IsArray ? null : bullet);
                continue;
            }
            // The part is named after the field without its first two characters, e.g. m_Spike1
            // makes "Spike1"; a GameObject field's part gets a SpriteRenderer.
            GameObject part = Make(f.Name.Substring(2), c.transform, t == typeof(GameObject) ? new[] { typeof(SpriteRenderer) } : new Type[0]);
            // GetComponent comes first, so a Transform field takes the part's own transform
            // instead of a new component.
            Component comp = t == typeof(GameObject) ? null : part.GetComponent(t) ?? part.AddComponent(t);
            object value = comp == null ? part : comp;
            // An array field gets a one-element array holding the part or its component.
            if (f.FieldType.IsArray)
            {
                Array one = Array.CreateInstance(t, 1);
                one.SetValue(value, 0);
                value = one;
            }
            f.SetValue(c, value);
            // Components from the game's own assembly (the one Spells is in) are filled the same
            // way, depth first; engine types such as SpriteRenderer are not walked.
            if (comp != null && comp.GetType().Assembly == typeof(Spells).Assembly)
            {
                Fill(comp, bullet);
            }
        }
    }

    /// <summary>
    /// Pairs a screen value with the object ScreenTransitionController shows for it.
    /// </summary>
    static ScreenTransitionController.ScreenDefine Def(ScreenTransitionController.eScreen screen, Screens obj)
    {
        return new ScreenTransitionController.ScreenDefine { m_Screen = screen, m_ScreenObject = obj };
    }

    static Camera Cam()
    {
        // Tagged so Scenery can find it among the roots; orthographicSize 10 is half the view's
        // height, and z -10 keeps objects at z 0 in front of it.
        Camera cam = Add<Camera>("Main Camera", null);
        cam.gameObject.tag = "MainCamera";
        cam.orthographicSize = 10f;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    // ---- prefabs (project assets) ----

    static void Prefabs()
    {
        // Called once from RegisterAll; everything made here is a prefab, outside s_Roots.
        s_Spawner = Prefab("ObjectSpawner", typeof(ObjectSpawner));
        s_AutoImage = Prefab("AutoImage", typeof(RectTransform), typeof(Image));

        // The player's shot: a trigger that ignores gravity and is pushed with an impulse of 40.
        s_Bullet = Prefab("Bullet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet));
        s_Bullet.tag = "PlayerBullet";
        s_Bullet.GetComponent<Rigidbody2D>().gravityScale = 0f;
        s_Bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        s_Bullet.GetComponent<Bullet>().m_ImpulseForce = 40f;
        s_Bullet.GetComponent<Bullet>().m_ExplosionEffectsInfo = new Bullet.ExplosionEffectsExtended[0];

        // The plants' shot, on the enemy-bullet layer and kept for reuse; its Smoke child waits to
        // be played.
        s_PlantBullet = Prefab("PlantBullet", typeof(BoxCollider2D), typeof(PlantBullet));
        s_PlantBullet.layer = EnemyBulletLayer;
        s_PlantBullet.GetComponent<BoxCollider2D>().isTrigger = true;
        s_PlantBullet.GetComponent<PlantBullet>().m_Delete = false;
        Particles("Smoke", s_PlantBullet.transform, false);

        // A thin 1 by 30 box reaching across the road's whole height wherever it is placed.
        s_DecorationTrigger = Prefab("DecorationSpawnTrigger", typeof(BoxCollider2D), typeof(DecorationSpawnTrigger)).GetComponent<DecorationSpawnTrigger>();
        s_DecorationTrigger.GetComponent<BoxCollider2D>().isTrigger = true;
        s_DecorationTrigger.GetComponent<BoxCollider2D>().size = new Vector2(1f, 30f);

        // Two explosions; Level uses each one's index here as its ExplosionEffect.eExplosionEffect
        // value, so Explosion0 pools as value 0.
        s_Explosions = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            s_Explosions[i] = Prefab("Explosion" + i, typeof(ExplosionEffect));
            Particles("Burst", s_Explosions[i].transform, false);
        }

        // The map objects the maps place (DynamicLoader.eObjectName 0..3, 8, 17).
        GameObject plant = Template("Plant", DynamicLoader.eObjectName.O_PLANT, "Enemy", EnemyLayer, typeof(Rigidbody2D), typeof(Plant), typeof(ClipEvent));
        // The plant's shots leave from a BulletSpawn child and hit with the plant bullet
        // explosion.
        plant.GetComponent<Plant>().m_BulletSpawnPosition = Make("BulletSpawn", plant.transform).transform;
        plant.GetComponent<Plant>().m_ExplosionEffect = ExplosionEffect.eExplosionEffect.EFFECT_PLANT_BULLET_EXPLOSION;
        // With ClipEvent's default m_Time of 2, the plant's Fire is called every 2 s while it is
        // active.
        plant.GetComponent<ClipEvent>().m_Function = "Fire";

        GameObject rat = Template("Rat", DynamicLoader.eObjectName.O_RAT, "Enemy", EnemyLayer, typeof(Rigidbody2D), typeof(Minion));

        // Tag "Breaker" on layer 0; Template makes only "Enemy" boxes triggers, so this box and
        // those of the three obstacles below are solid.
        GameObject crate = Template("Crate", DynamicLoader.eObjectName.O_BREAKABLE_CRATE, "Breaker", 0, typeof(SpriteRenderer), typeof(Breaker));
        Breaker breaker = crate.GetComponent<Breaker>();
        breaker.m_WholeSprite = crate.GetComponent<SpriteRenderer>();
        breaker.m_Broken = true;
        // The crate starts with m_Broken set and two kinematic pieces under it.
        breaker.m_Pieces = new[] { Add<Rigidbody2D>("Piece0", crate.transform), Add<Rigidbody2D>("Piece1", crate.transform) };
        Array.ForEach(breaker.m_Pieces, p => p.isKinematic = true);

        GameObject blockade = Template("WoodBlockade", DynamicLoader.eObjectName.O_WOOD_BLOCKADE, "Obstacles", ObstaclesLayer, typeof(Obstacle));
        // Hitting the blockade costs 20.
        blockade.GetComponent<Obstacle>().m_Damage = 20;
        // Pure obstacles start destroyed: free in the pool until DynamicLoader respawns them.
        blockade.GetComponent<Obstacle>().m_Destroyed = true;

        // The enum names no dustbin or gas pipe: they stand under the Clapper and Fire Machine ids.
        GameObject dustbin = Template("Dustbin", DynamicLoader.eObjectName.O_CLAPPER, "Obstacles", ObstaclesLayer, typeof(Rigidbody2D), typeof(Dustbin));
        // The dustbin, like the blockade, starts destroyed; its body set is its own Bin child plus
        // the Cap's body, all kinematic.
        Dustbin bin = dustbin.GetComponent<Dustbin>();
        bin.m_Destroyed = true;
        bin.m_FronWheel = Make("FrontWheel", dustbin.transform, typeof(SpriteRenderer));
        bin.m_BackWheel = Make("BackWheel", dustbin.transform, typeof(SpriteRenderer));
        bin.m_Cap = Make("Cap", dustbin.transform, typeof(SpriteRenderer), typeof(Rigidbody2D));
        bin.m_Binset = new[] { Add<Rigidbody2D>("Bin", dustbin.transform, typeof(SpriteRenderer)), bin.m_Cap.GetComponent<Rigidbody2D>() };
        Array.ForEach(bin.m_Binset, p => p.isKinematic = true);

        GameObject pipe = Template("GasPipe", DynamicLoader.eObjectName.O_FIRE_MACHINE, "Obstacles", ObstaclesLayer, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Pipe));
        // Starts destroyed; both damage sprites are the blank one.
        pipe.GetComponent<Pipe>().m_Destroyed = true;
        pipe.GetComponent<Pipe>().m_Damage0 = pipe.GetComponent<Pipe>().m_Damage1 = s_Blank;

        // Level turns this list, in order, into the loader's directory: these six, then the seven
        // Ocean/Forest templates, then the six City/Sky ones, 19 in all. The two enemy calls also
        // build the shots that Level pools later.
        s_Templates = new[] { plant, rat, crate, blockade, dustbin, pipe };
        s_Templates = [.. s_Templates, .. OceanForestEnemies.Templates()];
        s_Templates = [.. s_Templates, .. CitySkyEnemies.Templates()];
        foreach (GameObject go in new[] { dustbin, pipe })
        {
            // The dustbin's and pipe's bodies are kinematic as well.
            go.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        // Score popup that KillStreak shows.
        s_ScoreText = Prefab("ScoreText", typeof(TextMesh), typeof(ScoreText));

        // City's boss throws the bananas of City's tiny monkeys, and bombs from its machine.
        s_Banana = Prefab("Banana", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TinyMonkeyBullet));
        // On the enemy-bullet layer, kept for reuse, put down to O_BOSS_MONKEY and dealing 10.
        s_Banana.layer = EnemyBulletLayer;
        s_Banana.GetComponent<BoxCollider2D>().isTrigger = true;
        s_Banana.GetComponent<TinyMonkeyBullet>().m_Delete = false;
        s_Banana.GetComponent<TinyMonkeyBullet>().m_Owner = DynamicLoader.eObjectName.O_BOSS_MONKEY;
        s_Banana.GetComponent<TinyMonkeyBullet>().m_Damage = 10;
        s_BossBomb = Prefab("BossBomb", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(BossBomb));
        // The bomb is tagged and layered as an obstacle with a trigger box; its fields point at
        // its own body, box, sprite and transform.
        s_BossBomb.tag = "Obstacles";
        s_BossBomb.layer = ObstaclesLayer;
        BossBomb bomb = s_BossBomb.GetComponent<BossBomb>();
        bomb.m_RigidBody = s_BossBomb.GetComponent<Rigidbody2D>();
        bomb.m_BoxCollider = s_BossBomb.GetComponent<BoxCollider2D>();
        bomb.m_BoxCollider.isTrigger = true;
        bomb.m_SpriteRenderer = s_BossBomb.GetComponent<SpriteRenderer>();
        bomb.m_EffectSpawnPosition = s_BossBomb.transform;
        bomb.m_ImpactEffect = ExplosionEffect.eExplosionEffect.EFFECT_PLANT_BULLET_EXPLOSION;
        foreach (GameObject go in new[] { plant, rat })
        {
            // Plant and rat get kinematic bodies and an empty move-pattern list.
            go.GetComponent<Rigidbody2D>().isKinematic = true;
            go.GetComponent<Enemy>().m_MovePatterns = new Enemy.MovePattern[0];
        }

        // Spell prefabs SpellManager.GetSpell loads by name, e.g. "Spells/TRIPLE FIRE".
        SpellParts.Register(s_Bullet.GetComponent<Bullet>());
    }

    static GameObject Template(string name, DynamicLoader.eObjectName id, string tag, int layer, params Type[] comps)
    {
        // Like CitySkyEnemies' Template but with a tag and layer: a 2x2 box under the map id, a
        // trigger only for "Enemy".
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
        // Begin first, so the managers and sound manager exist before anything wires to them.
        Begin();
        Cam();
        // FindObjectOfType sees only active objects and this build's roots stay inactive until
        // End, so it finds only a BGM kept from an earlier scene; the first main menu makes one.
        if (UnityEngine.Object.FindObjectOfType<BGM>() == null)
        {
            BGM bgm = Add<BGM>("BGM", null, typeof(AudioSource));
            bgm.m_AudioSource = bgm.GetComponent<AudioSource>();
            // 44100 * 60 samples at 44100 Hz in two channels: 60 s of silent stereo per world,
            // with Town's played in a loop at volume 0.7.
            bgm.m_BGMS = Array.ConvertAll(Worlds, w => AudioClip.Create(w + "Theme", 44100 * 60, 2, 44100, false));
            bgm.m_AudioSource.clip = bgm.m_BGMS[0];
            bgm.m_AudioSource.loop = true;
            bgm.m_AudioSource.volume = 0.7f;
            bgm.m_AudioSource.Play();
        }
        MainMenuController menu = Add<MainMenuController>("MainMenuController", null);
        // The canvas root has a RectTransform, so everything Make puts under it gets one too.
        ScreenTransitionController stc = Add<ScreenTransitionController>("Canvas", null, typeof(RectTransform));
        Screens main = Scr<Screens>("MainMenuScreen", stc.transform, out _);
        Btn("PlayButton", main.transform, menu.PlayClicked);
        Btn("WorkshopButton", main.transform, menu.WorkshopClicked);
        Btn("StoreButton", main.transform, menu.StoreClicked);
        Btn("SettingsButton", main.transform, menu.SettingsClicked);
        Btn("CreditsButton", main.transform, menu.CreditsClicked);
        LevelSelect select = LevelSelectScreen(stc.transform);
        Btn("BackButton", select.transform, menu.BackClicked);
        Credits credits = Scr<Credits>("CreditsScreen", stc.transform, out _);
        Btn("CloseButton", credits.transform, credits.CloseClicked);
        Btn("FacebookButton", credits.transform, credits.FacebookClicked);
        Btn("TwitterButton", credits.transform, credits.TwitterClicked);
        Btn("SiteButton", credits.transform, credits.SiteLinkClicked);
        // Ties each eScreen value to its object; the controller decides which one shows.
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
        // One LevelBase per world: world w sits at x = w * m_WorldSpacing and stands for level w +
        // 1.
        LevelSelect select = Scr<LevelSelect>("LevelSelectScreen", canvas, out _);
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
            map.m_Glow = Add<Image>(Worlds[w] + "Glow", map.transform);
            map.m_LevelIndicatorParent = map.transform;
            map.m_LevelSelectFlag = Add<LevelSelectFlag>("Flag", map.transform, typeof(Image));
            // The world's badge: its emblem shows once the world is complete.
            LevelButton badge = Add<LevelButton>(Worlds[w] + "Badge", map.transform);
            badge.m_LevelName = map.m_Level;
            badge.m_LevelBigGraphic = Add<ColorBlender>(Worlds[w] + "Picture", badge.transform, typeof(Image));
            badge.m_Text = Add<ColorBlender>(Worlds[w] + "Title", badge.transform, typeof(Image));
            badge.m_Emblem = Add<ColorBlender>(Worlds[w] + "Emblem", badge.transform, typeof(Image));
            // Eight connections per world, each with its stage button, a view position 2 apart (0,
            // 2, ..., 14) and two Dot images under its own Dots child.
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
        CraftingLab lab = Scr<CraftingLab>("WorkshopScreen", canvas, out Transform t);
        lab.m_TitleText = Add<Image>("Title", t);
        lab.m_CloseButton = Btn("CloseButton", t, lab.ClickedCancel);
        lab.m_DebugUnlockAllSpellsToggle = Add<Toggle>("UnlockAllToggle", t);
        // The toggle calls Debug_UnlockAllSpells with its new value whenever a click flips it.
        lab.m_DebugUnlockAllSpellsToggle.onValueChanged.AddListener(lab.Debug_UnlockAllSpells);
        lab.m_PickedRedGlow = Add<Image>("PickedRedGlow", t).rectTransform;
        // The picked-spell glow starts hidden.
        lab.m_PickedRedGlow.gameObject.SetActive(false);
        lab.m_SpellSlotParent = Make("SpellList", t).transform;
        lab.m_SpellButtons = new StoreItem[(int)SpellManager.eSpells.SPELL_TOTAL];
        for (int i = 0; i < lab.m_SpellButtons.Length; i++)
        {
            Button b = Btn(((SpellManager.eSpells)i).ToString(), lab.m_SpellSlotParent, null);
            // Spell buttons are named by their eSpells value, e.g. "SPELL_WAVE", and laid out 150
            // apart along x.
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
            // The copy gives each hover closure its own slot, 0 to 2; closures capturing i would
            // share the loop's variable.
            int slot = i;
            b.gameObject.AddComponent<PointerEnter>().m_OnEnter.AddListener(() => lab.SelectSlot(slot));
        }
        return lab;
    }

    // The store: gear packs and the charge (lives) purchases of the persistent IAPManager.
    static GearsPack Store(Transform canvas)
    {
        GearsPack store = Scr<GearsPack>("StoreScreen", canvas, out Transform t);
        store.m_GearPackText = Add<Text>("GearPackText", t);
        store.m_GearPackBoughtNotification = Add<Image>("GearPackBought", t).gameObject;
        store.m_ParentItems = Make("Items", t).transform;
        for (int i = 0; i < 9; i++)
        {
            // Same reason: GearPack1 buys pack 0 and GearPack9 pack 8.
            int pack = i;
            Btn("GearPack" + (i + 1), store.m_ParentItems, () => store.BuyGearPack(pack));
        }
        // IAPManager.Instance is read at click time, so these buttons reach the manager Begin made
        // in the first scene.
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
        Screens settings = Scr<Screens>("SettingsScreen", canvas, out _);
        // English passes 0 and Tamil 1 to SetLanguage.
        Btn("EnglishButton", settings.transform, () => LocalisationManager.Instance.SetLanguage(0));
        Btn("TamilButton", settings.transform, () => LocalisationManager.Instance.SetLanguage(1));
        Lang("SettingsTitle", settings.transform);
        // The persistent music player (made by the main menu) fades to another track.
        Btn("MusicButton", settings.transform, () => UnityEngine.Object.FindObjectOfType<BGM>().ChangeBGM());
        Btn("SettingsBackButton", settings.transform, stc.ShowPreviousScreen);
        return settings;
    }

    static void Loading()
    {
        // The screen between the menu and a stage: explanation, next button and slides.
        Begin();
        Cam();
        Transform canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        LevelExplanation explanation = Add<LevelExplanation>("LevelExplanation", canvas);
        InbetweenController slides = Add<InbetweenController>("InbetweenController", canvas);
        // Slides start hidden; each world gets a set of three.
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
        // Controller sits on the Game object.
        Game game = Add<Game>("Game", null, typeof(Controller));
        game.m_Level = world;

        PartInfo part = Add<PartInfo>("PartInfo", null);
        // Eight parts, part i from x 1000 * i to 1000 * i + 200, e.g. part 2 spans 2000 to 2200.
        part.m_InfoDefines = new PartInfo.InfoDefine[8];
        for (int i = 0; i < 8; i++)
        {
            part.m_InfoDefines[i] = new PartInfo.InfoDefine { m_StartPosition = 1000f * i, m_EndPosition = 1000f * i + 200f };
        }

        DynamicLoader loader = Add<DynamicLoader>("DynamicLoader", null);
        // Level value minus one indexes Worlds, so LEVEL_OCEAN (2) loads the "Ocean" map.
        loader.m_MapName = Worlds[(int)world - 1];
        loader.m_PartInfo = part;
        loader.m_ObjectSpawnerPrefab = s_Spawner.GetComponent<ObjectSpawner>();
        // One directory entry per template, under the id its ID card carries and with the
        // template's name as preview name.
        loader.m_ObjectDirectory = Array.ConvertAll(s_Templates, t => new DynamicLoader.ObjectDirectory
        {
            m_ObjectName = t.GetComponent<ObjectIDCard>().m_ObjectID,
            m_ObjectPrefab = t,
            m_PreviewImage = s_Blank,
            m_PreviewName = t.name,
        });

        BulletsCollector bullets = Add<BulletsCollector>("BulletsCollector", null);
        bullets.m_ParentTransform = bullets.transform;
        // Pools in order: the plant bomb, the Ocean/Forest shots, then CitySkyEnemies.Level adds
        // the City/Sky shots and, on Sky only, also builds that scene's devices and Osa.
        bullets.m_BulletCollections = new[]
        {
            new BulletsCollector.BulletCollection { m_BulletType = EnemyBullet.eBulletType.BULLET_PLANT_BOMB, m_BulletPrefab = s_PlantBullet.GetComponent<EnemyBullet>() },
        };
        bullets.m_BulletCollections = [.. bullets.m_BulletCollections, .. OceanForestEnemies.Bullets()];
        CitySkyEnemies.Level(world, bullets);
        // Each explosion's index in s_Explosions is its eExplosionEffect value.
        bullets.m_ExplosionEffectCollections = Array.ConvertAll(s_Explosions, e => new BulletsCollector.ExplosionEffectCollection
        {
            m_ExplosionType = (ExplosionEffect.eExplosionEffect)Array.IndexOf(s_Explosions, e),
            m_ExplosionPrefab = e.GetComponent<ExplosionEffect>(),
        });

        // 20000 wide and 1 tall, centred at y -2.5, so its top is at y -2: exactly where the
        // vehicle's 2-tall box, centred at y -1, ends.
        BoxCollider2D ground = Add<BoxCollider2D>("Ground", null, typeof(Ground));
        ground.gameObject.tag = "Ground";
        ground.size = new Vector2(20000f, 1f);
        ground.transform.position = new Vector3(0f, -2.5f, 0f);
        ground.GetComponent<Ground>().m_Paths = new GameObject[0];

        // The vehicle comes before the camera, which follows it, and the camera before Scenery,
        // which hangs the sun on it by finding the MainCamera among the roots.
        Vehicle auto = Auto(world);
        auto.gameObject.AddComponent<EffectLog>();
        game.m_PlayerVehicle = auto;
        LevelCamera(auto);
        Scenery();
        Paths();
        Streak();
        // City's boss is built here; Sky's comes from CitySkyEnemies.Level.
        if (world == LevelSelect.eLevels.LEVEL_CITY)
        {
            BossMonkey();
        }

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
        // Tagged "Auto" on the auto layer, starting at (90, -1) with a 3 by 2 box.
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
        // Ocean gets the water auto, Sky the sky auto, every other world the land auto.
        v.m_AutoType = world == LevelSelect.eLevels.LEVEL_OCEAN ? Vehicle.AutoType.AUTO_WATER : world == LevelSelect.eLevels.LEVEL_SKY ? Vehicle.AutoType.AUTO_SKY : Vehicle.AutoType.AUTO_LAND;

        v.m_AutoBottom = Make("AutoBottom", t, typeof(SpriteRenderer));
        v.m_LeftWheel = Make("LeftWheel", v.m_AutoBottom.transform, typeof(SpriteRenderer));
        v.m_RightWheel = Make("RightWheel", v.m_AutoBottom.transform, typeof(SpriteRenderer));
        v.m_AutoTop = Make("AutoTop", t, typeof(SpriteRenderer), typeof(PositionResetter));
        // AutoTop sits 0.79 above the body; the string, Sam, the dents and the gun connector ride
        // on it.
        v.m_AutoTop.transform.localPosition = new Vector3(0.04f, 0.79f, 0f);
        v.m_String = Make("String", v.m_AutoTop.transform, typeof(SpriteRenderer));
        v.m_Exhaust = Make("Exhaust", t, typeof(SpriteRenderer));
        v.m_Sam = Add<Sam>("Sam", v.m_AutoTop.transform, typeof(SpriteRenderer));
        v.m_Sam.m_Hand = Make("Hand", v.m_Sam.transform, typeof(SpriteRenderer)).transform;
        v.m_BackGlow = Add<SpriteRenderer>("BackGlow", t);
        // HealthGlow drives the BackGlow sprite.
        Add<HealthGlow>("HealthGlow", t, typeof(SpriteRenderer)).m_GlowSprite = v.m_BackGlow;
        v.m_ChickenSlot = Make("ChickenSlot", t).transform;
        v.m_IdleSmoke = Particles("IdleSmoke", t, true);
        v.m_RunningSmoke = Particles("RunningSmoke", t, true);
        v.m_DamageEffect = Particles("DamageEffect", t, false);
        v.m_ExplosionEffect = Particles("ExplosionEffect", t, false);

        // Six hidden dents; all three damage states share this one array.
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
        // Run-fire shots leave 1.5 units in front of the gun, which fires copies of the shared
        // player bullet.
        gun.m_RunFireSpawnPosition.localPosition = new Vector3(1.5f, 0f, 0f);
        gun.m_MuzzleFlash = Particles("MuzzleFlash", gun.transform, false);
        gun.m_BulletPrefab = s_Bullet.GetComponent<Bullet>();
        return v;
    }

    // Stage 0's scenery (the vehicle drives from x 90): props as (name, x, y, components), then
    // the ones that need wiring. Decorations of one kind reuse their main instance (at x < 0).
    static readonly (string, float, float, Type[])[] s_Scenery =
    {
        ("Cloud", 100f, 7f, new[] { typeof(SpriteRenderer), typeof(DirectionMover) }),
        ("Plane", 150f, 8f, new[] { typeof(SpriteRenderer), typeof(PlaneFlight) }),
        ("Castle", 180f, 3f, new[] { typeof(SpriteRenderer), typeof(Castle) }),
        ("Bell", 115f, 4f, new[] { typeof(SpriteRenderer), typeof(Bell) }),
        ("GiantWheel", 160f, 4f, new[] { typeof(SpriteRenderer), typeof(GiantWheel) }),
        ("Boat", 110f, -1.5f, new[] { typeof(Rigidbody2D), typeof(Anchor) }),
        ("Leaf", 105f, 5f, new[] { typeof(Rigidbody2D), typeof(Leaf) }),
        ("Arrow", 130f, 2f, new[] { typeof(SpriteRenderer), typeof(ArrowColorer) }),
        ("Waterfall", 145f, 0f, new[] { typeof(SpriteRenderer), typeof(AnimatedTextureExtendedUV) }),
        ("Sign", 125f, 1f, new[] { typeof(SpriteRenderer), typeof(BillboardScript) }),
        ("Cart", 135f, -1.5f, new[] { typeof(SpriteRenderer), typeof(ObjectMover) }),
        ("Banner", 120f, 6f, new[] { typeof(SpriteRenderer), typeof(XScaleModifayer) }),
        ("Sun", 0f, 0f, new[] { typeof(SpriteRenderer), typeof(Positioner) }),
        ("Lamp", 122f, 2f, new[] { typeof(SpriteRenderer), typeof(GlowSpots) }),
        ("Decorations", 0f, 0f, new[] { typeof(Decorations) }),
        ("Cat", -50f, 0f, new[] { typeof(DecorationID) }),
        ("Fence", -60f, 0f, new[] { typeof(DecorationID) }),
        ("CatSpot", 125f, 0f, new[] { typeof(DecorationID) }),
        ("FenceSpot", 150f, 0f, new[] { typeof(DecorationID) }),
        ("LampTrigger", 120f, 0f, new[] { typeof(BoxCollider2D), typeof(FunctionCallTrigger) }),
    };

    static void Scenery()
    {
        // Each prop becomes a root at its world position, kept by name for the wiring below.
        Dictionary<string, GameObject> p = new Dictionary<string, GameObject>();
        foreach ((string name, float x, float y, Type[] comps) in s_Scenery)
        {
            p[name] = Make(name, null, comps);
            p[name].transform.position = new Vector3(x, y, 0f);
        }
        // The sun keeps its place on the screen: it rides on the camera.
        p["Sun"].transform.SetParent(s_Roots.Find(go => go.CompareTag("MainCamera")).transform, false);
        // Local z 10 under a camera at z -10 puts the sun at world z 0, the scene's plane.
        p["Sun"].transform.localPosition = new Vector3(0f, 0f, 10f);
        p["Sun"].GetComponent<Positioner>().m_xPosition = p["Sun"].GetComponent<Positioner>().m_yPosition = 0.9f;
        p["Lamp"].GetComponent<GlowSpots>().m_Image = p["Lamp"].GetComponent<SpriteRenderer>();
        p["Plane"].GetComponent<PlaneFlight>().m_DestinationX = 100f;
        // Flipped on x to face left; its flight ends at x 100.
        p["Plane"].transform.localScale = new Vector3(-1f, 1f, 1f);
        Decorations d = p["Decorations"].GetComponent<Decorations>();
        d.m_DecorationSpawnerPrefab = s_DecorationTrigger;
        d.m_ActiveDecorations = new[]
        {
            new Decorations.DecorationsCollection { m_Decoration = DecorationID.eDecorations.DEC_CAT, m_DecorationInstance = p["Cat"] },
            new Decorations.DecorationsCollection { m_Decoration = DecorationID.eDecorations.DEC_FENCE, m_DecorationInstance = p["Fence"] },
        };
        // Cat and Fence, below x 0, are the main instances the spots reuse; Fence and FenceSpot
        // are marked as fence, while Cat and CatSpot keep DecorationID's default.
        p["Cat"].GetComponent<DecorationID>().m_Main = p["Fence"].GetComponent<DecorationID>().m_Main = true;
        p["Fence"].GetComponent<DecorationID>().m_CurrentDecoration = p["FenceSpot"].GetComponent<DecorationID>().m_CurrentDecoration = DecorationID.eDecorations.DEC_FENCE;
        // A thin trigger at x 120 calls Glow on the lamp at x 122.
        p["LampTrigger"].GetComponent<BoxCollider2D>().isTrigger = true;
        p["LampTrigger"].GetComponent<BoxCollider2D>().size = new Vector2(1f, 30f);
        p["LampTrigger"].GetComponent<FunctionCallTrigger>().m_TargetObject = p["Lamp"].GetComponent<GlowSpots>();
        p["LampTrigger"].GetComponent<FunctionCallTrigger>().m_FunctionName = "Glow";
    }

    static void LevelCamera(Vehicle auto)
    {
        // Each stage's camera, through the same Cam as the menus.
        Camera cam = Cam();
        Transform t = cam.transform;
        cam.gameObject.AddComponent<AspectRatioFixer>();
        cam.gameObject.AddComponent<CameraEffectsSpell>();
        SmoothFollow2DInGame follow = cam.gameObject.AddComponent<SmoothFollow2DInGame>();
        follow.m_Target = auto.transform;
        follow.m_Offset = new Vector3(8f, 2f, -10f);
        // Placed at the offset at once: the vehicle at (90, -1) puts it at (98, 1, -10).
        t.position = auto.transform.position + follow.m_Offset;
        Add<CameraScopeMove>("Scope", t, typeof(SpriteRenderer)).m_MainCamera = cam;
        // Edges of the view the map objects react to (StartAction, EndAction, left/right Bounds).
        Area(Make("StartAction", t), 1f, 30f, new Vector3(15f, -1f, 10f)).tag = "StartAction";
        // The edges are camera children, so at the start they stand at world x 113 (StartAction),
        // 78 (EndAction), 76 and 122 (Bounds), all at z 0, and move with the view.
        Area(Make("EndAction", t), 1f, 30f, new Vector3(-20f, -1f, 10f)).tag = "EndAction";
        Area(Make("BoundsLeft", t), 1f, 30f, new Vector3(-22f, -1f, 10f)).tag = "Bounds";
        Area(Make("BoundsRight", t), 1f, 30f, new Vector3(24f, -1f, 10f)).tag = "Bounds";

        // The swipe area the player drags up and down to aim and fire, over the whole view.
        GunJoyStick stick = Area(Make("GunJoyStick", t, typeof(GunJoyStick)), 36f, 20f, new Vector3(0f, 0f, 1f)).GetComponent<GunJoyStick>();
        // GunJoyStick reads its swipes through this camera.
        stick.m_GUICamera = cam;
        stick.m_ColorBlender = Add<ColorBlender>("Knob", stick.transform, typeof(SpriteRenderer));
        stick.m_SwipeText = Add<ColorBlender>("SwipeText", stick.transform, typeof(SpriteRenderer));
        stick.m_UpDownText = Add<ColorBlender>("UpDownText", stick.transform, typeof(SpriteRenderer));
        stick.m_UpArrow = Make("UpArrow", stick.transform, typeof(SpriteRenderer));
        stick.m_DownArrow = Make("DownArrow", stick.transform, typeof(SpriteRenderer));
    }

    // The paths an enemy with a move pattern rides (Enemy.SetMovementLevel), one per Curves.eCurves in its
    // order: waypoints every 3 units to the left of where the enemy is, at these heights, over 3 s.
    static readonly float[][] s_Curves =
    {
        new[] { 0f, 0f, 0f, 0f },
        new[] { 2f, 0f, -2f, 0f },
        new[] { 1.5f, 0f, 1.5f, 0f },
        new[] { -1.5f, 0f, -1.5f, 0f },
        new[] { 3f, -1f, 3f, -1f },
    };

    static void Paths()
    {
        // Each CurveDefinition is named after its eCurves value and carries a DOTweenPath.
        Curves curves = Add<Curves>("Curves", null);
        curves.m_CurveDefinitions = new CurveDefinition[s_Curves.Length];
        for (int i = 0; i < s_Curves.Length; i++)
        {
            // Inactive, as SetMovementLevel expects: only the copy it makes for an enemy plays.
            CurveDefinition c = Add<CurveDefinition>(((Curves.eCurves)i).ToString(), curves.transform, typeof(DOTweenPath));
            c.gameObject.SetActive(false);
            c.m_CurveType = (Curves.eCurves)i;
            c.m_Path = c.GetComponent<DOTweenPath>();
            // Relative waypoints from the offsets: entry 1 gives (-3, 2), (-6, 0), (-9, -2), (-12,
            // 0), played over 3 s.
            c.m_Path.relative = true;
            c.m_Path.duration = 3f;
            for (int k = 0; k < s_Curves[i].Length; k++)
            {
                c.m_Path.wps.Add(new Vector3(-3f * (k + 1), s_Curves[i][k], 0f));
            }
            curves.m_CurveDefinitions[i] = c;
        }
    }

    static void Streak()
    {
        // The badge's XText is what Program's END summary prints after the streak count.
        KillStreak streak = Add<KillStreak>("KillStreak", null);
        KillStreakMuththirai badge = Add<KillStreakMuththirai>("Badge", streak.transform, typeof(SpriteRenderer));
        badge.m_Badge = badge.GetComponent<SpriteRenderer>();
        badge.m_Glow = Add<SpriteRenderer>("Glow", badge.transform);
        badge.m_Spinner = Add<SpriteRenderer>("Spinner", badge.transform);
        badge.m_XText = Add<TextMesh>("XText", badge.transform);
        streak.m_KillStreakBadge = badge;
        streak.m_ScoreTextPrefab = s_ScoreText.GetComponent<ScoreText>();
    }

    // The boss stage's trigger at x 200 (stage 7 only, BossActivator checks) and the boss waiting
    // inactive under it; the vehicle stops 30 before the spawn point at x 255.
    public static T BossStage<T>(DynamicLoader.eObjectName id, float spawnY, params Type[] more) where T : Boss
    {
        // A 1 by 30 trigger at (200, -1), a root like the scene's other roots.
        BossActivator activator = Add<BossActivator>("BossActivator", null, typeof(BoxCollider2D));
        activator.transform.position = new Vector3(200f, -1f, 0f);
        activator.GetComponent<BoxCollider2D>().isTrigger = true;
        activator.GetComponent<BoxCollider2D>().size = new Vector2(1f, 30f);
        activator.m_SpawnPosition = Make("BossSpawn", activator.transform).transform;
        // Set by world position, so the spawn point is at (255, spawnY) wherever the activator is:
        // 55 past the trigger.
        activator.m_SpawnPosition.position = new Vector3(255f, spawnY, 0f);

        // BoxCollider2D and ObjectIDCard come before the caller's extra types; the boss hangs
        // under the activator.
        T boss = Add<T>(typeof(T).Name, activator.transform, [typeof(BoxCollider2D), typeof(ObjectIDCard), .. more]);
        boss.gameObject.SetActive(false);
        boss.tag = "Boss";
        boss.GetComponent<BoxCollider2D>().isTrigger = true;
        // A 6 by 6 trigger carrying the boss's map id.
        boss.GetComponent<BoxCollider2D>().size = new Vector2(6f, 6f);
        boss.GetComponent<ObjectIDCard>().m_ObjectID = id;
        activator.m_Boss = boss;
        return boss;
    }

    static void BossMonkey()
    {
        // City's boss: 900 health, spawning at y 0.
        Monkey monkey = BossStage<Monkey>(DynamicLoader.eObjectName.O_BOSS_MONKEY, 0f);
        monkey.m_Health = 900;
        Transform t = monkey.transform;
        monkey.m_BananaPrefab = s_Banana.GetComponent<TinyMonkeyBullet>();
        monkey.m_BananaBulletPosition = Make("BananaSpawn", t).transform;
        monkey.m_BananaBulletPosition.localPosition = new Vector3(-3f, 1f, 0f);
        // Bananas leave 3 left of and 1 above the monkey, turned by -40 degrees.
        monkey.m_BananaBulletPosition.localRotation = Quaternion.Euler(0f, 0f, -40f);
        monkey.m_MuzzleFire = Add<MuzzleFire>("Muzzle", monkey.m_BananaBulletPosition, typeof(SpriteRenderer));
        monkey.m_HealthDots = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            monkey.m_HealthDots[i] = Add<SpriteRenderer>("HealthDot" + i, t);
        }
        BossBombMachine machine = Add<BossBombMachine>("BombMachine", t);
        machine.transform.localPosition = new Vector3(-2f, -1f, 0f);
        machine.m_BombSpawnPosition = machine.transform;
        machine.m_MachinePart = Make("MachinePart", machine.transform, typeof(SpriteRenderer));
        machine.m_BossBombPrefab = s_BossBomb.GetComponent<BossBomb>();
        // Bombs leave the machine, 2 left and 1 below the monkey, pushed by (-20, 6) and put down
        // to the monkey's ID card.
        machine.m_Force = new Vector2(-20f, 6f);
        machine.m_BossIDCard = monkey.GetComponent<ObjectIDCard>();
        monkey.m_BossBombMachine = machine;
    }

    static void Hud(Transform canvas, SpellManager spells)
    {
        GUIController gui = Add<GUIController>("GUIController", canvas);
        Transform g = Make("GUI", gui.transform).transform;
        gui.m_GUI = g.gameObject;
        gui.m_HealthBorder = Add<ColorBlender>("HealthBorder", g, typeof(Image));
        // Under the canvas each Make gets a RectTransform, which these GetComponent<RectTransform>
        // calls rely on.
        gui.m_Auto = Make("AutoIcon", g).GetComponent<RectTransform>();
        gui.m_HealthBar = Make("HealthBar", g).GetComponent<RectTransform>();
        gui.m_LevelProgressBar = Make("LevelProgressBar", g).GetComponent<RectTransform>();
        gui.m_Hud = Make("Hud", g).GetComponent<RectTransform>();
        gui.m_Bars = Make("Bars", g).GetComponent<RectTransform>();
        gui.m_NumberSlot = Make("NumberSlot", g).GetComponent<RectTransform>();
        gui.m_SpellButtons = Make("SpellButtons", g).GetComponent<RectTransform>();
        gui.m_MainProgressBar = Add<Image>("MainProgressBar", gui.m_LevelProgressBar);
        // The progress bar's fill is 400 by 20.
        gui.m_MainProgressBar.rectTransform.sizeDelta = new Vector2(400f, 20f);
        gui.m_ProgressText = Add<Text>("ProgressText", gui.m_LevelProgressBar);
        gui.m_FlagEnd = Add<Image>("FlagEnd", gui.m_LevelProgressBar);
        gui.m_AutoImagePrefab = s_AutoImage;
        gui.m_PauseButton = Btn("PauseButton", g, gui.ShowPauseMenu).gameObject;
        gui.m_BossIcon = Add<Image>("BossIcon", gui.m_Bars);
        gui.m_BossIconSprites = Sprites(5);
        gui.m_LevelIndexIcon = Add<Image>("LevelIndexIcon", gui.m_Hud);
        // Five boss icons and eight stage icons, one per part.
        gui.m_LevelIndexIconSprites = Sprites(8);
        gui.m_LevelText = Texts(gui.m_Hud);
        gui.m_LivesWidget = Lives(g);
        gui.m_MenuBG = Add<Image>("MenuBG", gui.transform);
        gui.m_MenuFG = Add<Image>("MenuFG", gui.transform);
        gui.m_PausetimerText = Add<Text>("PauseTimerText", gui.transform);
        // The pause countdown text and the tutorial's six pages start hidden.
        gui.m_PausetimerText.gameObject.SetActive(false);
        gui.m_Tutorial = Add<Tutorial>("Tutorial", gui.transform);
        gui.m_Tutorial.m_Tutorials = Array.ConvertAll(Imgs("Tutorial", gui.m_Tutorial.transform, 6), i => i.gameObject);
        gui.m_Tutorial.gameObject.SetActive(false);
        // The wreck effect over the HUD: its parts fly in and its red gradient shows when the stage is lost.
        AutoExplosionEffect wreck = Add<AutoExplosionEffect>("AutoExplosionEffect", canvas);
        // Fill makes the wreck's parts from its declared fields, including the red gradient hidden
        // right after.
        Fill(wreck, null);
        wreck.m_RedGradient.gameObject.SetActive(false);

        HealthBar health = Add<HealthBar>("HealthFill", gui.m_HealthBar, typeof(Image));
        health.m_Bar = health.GetComponent<Image>();
        health.m_HealthText = Add<Text>("HealthText", gui.m_HealthBar);
        health.m_HealthIcon = Add<Image>("HealthIcon", gui.m_HealthBar);

        spells.m_SpellButtonsParent = gui.m_SpellButtons.gameObject;
        spells.m_SpriteCollection = new SpellManager.SpriteCollection[(int)SpellManager.eSpells.SPELL_TOTAL];
        for (int i = 0; i < spells.m_SpriteCollection.Length; i++)
        {
            // One sprite entry per spell, each naming its eSpells value.
            spells.m_SpriteCollection[i] = new SpellManager.SpriteCollection { m_Sprite = s_Blank, m_SpellType = (SpellManager.eSpells)i };
        }
        spells.m_SpellButtons = new SpellButton[3];
        // Three spell buttons, SpellButton1 to SpellButton3, each calling its own
        // SpellButton.Clicked.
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
        PauseMenu pause = Scr<PauseMenu>("PauseMenu", canvas, out Transform t);
        pause.m_RedGlow = Add<Image>("RedGlow", t).gameObject;
        pause.m_LevelIndexImages = Imgs("Stage", t, 8);
        pause.m_LevelText = Texts(t);
        pause.m_LivesWidget = Lives(t);
        Btn("ResumeButton", t, pause.Play);
        Btn("HomeButton", t, pause.Home);
        Btn("RetryButton", t, pause.Reload);
        Btn("SettingsButton", t, pause.SettingsClicked);
        Btn("WorkshopButton", t, pause.WorkshopClicked);
        // The confirm group: outline, background, two texts and the yes and no buttons with their
        // dots.
        Transform sure = Make("AreYouSure", t).transform;
        pause.m_AreYouSure = sure.gameObject;
        pause.m_DesignOutline = Add<Image>("DesignOutline", sure);
        pause.m_BlackBG = Add<Image>("BlackBG", sure);
        pause.m_AreYouSureText = Add<Image>("AreYouSureText", sure);
        pause.m_AreYouSureWithoutChargeText = Add<Image>("AreYouSureWithoutChargeText", sure);
        // The menu keeps the buttons' images, not the buttons themselves.
        pause.m_YesButton = Btn("YesButton", sure, pause.Yes).image;
        pause.m_YesButtonDot = Add<Image>("YesDot", sure);
        pause.m_NoButton = Btn("NoButton", sure, pause.No).image;
        pause.m_NoButtonDot = Add<Image>("NoDot", sure);
        return pause;
    }

    static LevelCompletionScreen Complete(Transform canvas)
    {
        // The win screen: boss icon, stage images, screenshot, lives and its buttons.
        LevelCompletionScreen done = Scr<LevelCompletionScreen>("LevelCompleteScreen", canvas, out Transform t);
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
        // The loss screen: stage and boss previews, both progress bars and its buttons.
        LevelFailedScreen failed = Scr<LevelFailedScreen>("LevelFailedScreen", canvas, out Transform t);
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
// m_Time seconds, as the looping clip on the object's Animator would, passing the next of m_Values
// in turn to a function that takes one.
public class ClipEvent : MonoBehaviour
{
    public string m_Function;
    /// <summary>
    /// A 2 s period by default, with values alternating 1 and 0.
    /// </summary>
    public float m_Time = 2f;
    public float[] m_Values = { 1f, 0f };
    /// <summary>
    /// Seconds since the last call.
    /// </summary>
    float m_Clock;
    /// <summary>
    /// Counts calls; the modulo below turns the count into a value index.
    /// </summary>
    int m_Next;

    void OnEnable()
    {
        // Re-enabling, e.g. a pooled enemy coming back, starts a full period again.
        m_Clock = 0f;
    }

    void Update()
    {
        m_Clock += Time.deltaTime;
        if (m_Clock >= m_Time)
        {
            // Subtracting keeps the leftover, so calls do not drift: with m_Time 0.5 and 0.03 s
            // frames, the 17th frame reads 0.51, calls, and keeps 0.01. There is at most one call
            // per frame.
            m_Clock -= m_Time;
            // m_Next++ % Length gives 1, 0, 1, 0 with the default values; DontRequireReceiver
            // means no error when no script on the object has the method.
            SendMessage(m_Function, m_Values[m_Next++ % m_Values.Length], SendMessageOptions.DontRequireReceiver);
        }
    }
}
