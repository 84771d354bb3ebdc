// The host: it does Unity's part and no more. It builds the objects that the game looks up by name,
// registers blank placeholder prefabs, runs frames, sends one mouse click and prints the Debug log.
using core;
using gameplay;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Passing false to SetParent keeps the new object's local position, rotation and scale as they
    /// are under the new parent.
    /// </summary>
    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Adds an empty half-second clip to animation under name, so a later lookup of that name on
    /// the Animation finds a clip.
    /// </summary>
    static AnimationClip Clip(Animation animation, string name)
    {
        var clip = new AnimationClip { length = 0.5f };
        animation.AddClip(clip, name);
        return clip;
    }

    /// <summary>
    /// Each blank prefab gets its components and is registered under a path, so a Resources load of
    /// that path returns it; the zombie gets a Walk clip and the Tank gets Stand, Attack and
    /// Flinch, both with trigger colliders.
    /// </summary>
    static void RegisterPrefabs()
    {
        var zombie = Host.Prefab("ConeheadZombie");
        zombie.AddComponent<SphereCollider>().isTrigger = true;
        Clip(zombie.AddComponent<Animation>(), "Walk");
        zombie.AddComponent<Zombie>();
        Resources.Register("Prefabs/Zombies/ConeheadZombie", zombie);

        var tank = Host.Prefab("Tank");
        var animation = tank.AddComponent<Animation>();
        foreach (var name in new[] { "Stand", "Attack", "Flinch" }) Clip(animation, name);
        tank.AddComponent<BoxCollider>().isTrigger = true;
        tank.AddComponent<Enemy>();
        Resources.Register("Prefabs/Enemies/Tank", tank);

        var gold = Host.Prefab("Gold");
        gold.AddComponent<RectTransform>();
        gold.AddComponent<DropItem>();
        Resources.Register("Prefabs/DropItems/Gold", gold);

        Resources.Register("Prefabs/EnemySkills/EnemySkillNormal", Host.Prefab("EnemySkillNormal"));
    }

    static void Main()
    {
        RegisterPrefabs();
        Application.platform = RuntimePlatform.Android; // the device the game ships for
        // Adding GameMain runs its Awake, which attaches a TaskManager, creates the LuaEnv and
        // inits the SDK before any battle object is switched on.
        new GameObject("GameMain").AddComponent<GameMain>();
        var world = new GameObject("World");
        Child(world.transform, "Battle");

        // The scene's objects are built inactive with their fields set, then switched on, as a loaded scene is.
        var battle = new GameObject("BattleField");
        battle.SetActive(false);
        var cameraOutside = Child(battle.transform, "CameraOutside");
        var cameraGo = Child(cameraOutside.transform, "MainCamera");
        cameraGo.tag = "MainCamera";
        var camera = cameraGo.AddComponent<Camera>();
        // The camera rig sits 10 up and 35.5 back and is turned to face the origin.
        cameraOutside.transform.position = new Vector3(0, 10, -35.5f);
        cameraOutside.transform.LookAt(new Vector3(0, 0, 0));
        var field = Host.Prefab("Field");
        var ctrl = battle.AddComponent<BattleFieldCtrl>();
        ctrl.cameraOutside = cameraOutside.transform;
        ctrl.mainCamera = camera;
        ctrl.battleFieldPrefab = field;
        ctrl.battleFields = Child(battle.transform, "BattleFields").transform;
        var floor = Child(battle.transform, "TapListener");
        // A thin collider on the Floor layer, 20 wide and 200 long.
        floor.layer = LayerMask.NameToLayer("Floor");
        floor.AddComponent<BoxCollider>().size = new Vector3(20, 0.1f, 200);
        battle.AddComponent<TapListener>();
        battle.AddComponent<ZombieBehaviorMgr>();
        battle.AddComponent<EnemySpawner>();

        var hud = new GameObject("HUD");
        hud.SetActive(false);
        var canvas = hud.AddComponent<RectTransform>();
        // The canvas rect takes the full screen size.
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        var word = Host.Prefab("FloatingWord");
        word.AddComponent<RectTransform>();
        word.AddComponent<Text>();
        var hudManager = hud.AddComponent<HudManager>();
        hudManager.mainCamera = camera;
        hudManager.hudCanvas = canvas;
        hudManager.floatingWordPrefab = word;
        var drops = hud.AddComponent<DropItemMgr>();
        drops.root = canvas;
        drops.hudManager = hudManager;

        battle.SetActive(true);
        hud.SetActive(true);
        // One second of frames lets the scene start before any input.
        Host.Run(1f);
        // The mouse is held down at the screen's horizontal centre, a third of the way up from the
        // bottom, and the following 1/30 s frame sees the press.
        Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 3f, 0), true);
        Host.Frame(1f / 30);
        Host.Run(1f);
        // Prints how many taps the BFTapQueue instance holds once all frames have run.
        Debug.Log("Taps queued: " + BFTapQueue.getInstance().Count);
    }
}
