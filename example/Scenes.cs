/*
 * Builds every scene in code when the host loads it. Register maps each scene name to a builder,
 * and each builder creates objects with Make, adds colliders, bodies and scripts, then fills the
 * scripts' fields with the other objects it has just made. Each menu scene gets one
 * MenuController, and its buttons call that controller's methods. The ten numbered levels share
 * one layout from Level, which uses the scene number only to set SceneHandler and to tell whether
 * this is the first level. Projectiles and effects go through Host.Prefab, so they stay out of the
 * scene until a script instantiates them. Fields can be set after AddComponent because the host
 * wakes a scene's scripts only after its builder returns.
 */
using System;
using MagicArsenal;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The engine's part: builds the scenes that the scripts load, with blank art, and wires the
/// inspector fields as a scene file would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are layers 8, 9 and 10. The scripts take layers as bit masks, so every groundLayer
    /// field below gets 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9, FeetLayer = 10;

    /// <summary>
    /// This must run before any Host.Load, because loading a name with no builder leaves the scene
    /// empty.
    /// </summary>
    public static void Register()
    {
        Host.Register("Scene_Logo", Logo);
        Host.Register("Scene_0", Intro);
        Host.Register("Scene_Main", MainMenu);
        Host.Register("Scene_Menu", SceneMenu);
        Host.Register("Scene_Purchase", Purchase);
        for (int n = 1; n <= 10; n++)
        {
            // A for loop keeps one variable across all passes. Without this copy, every level
            // lambda would read n after the loop ended, which is 11. With it, Scene_3 builds
            // Level(3).
            int sceneNum = n;
            Host.Register("Scene_" + n, () => Level(sceneNum));
        }
        // Script execution order: a lever, a target or a movable object takes its touch before the
        // player's jump.
        Host.Order(typeof(LeaverController), -1);
        Host.Order(typeof(TargetController), -1);
        Host.Order(typeof(ObjectMovil), -1);
        // Layer settings: a creature's feet stand on the ground but never meet the player.
        Host.IgnoreLayers(FeetLayer, PlayerLayer);
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = null, int layer = 0)
    {
        // The parent is set before the position, so x and y are world coordinates even for a
        // child. Every object starts at z 0, which MainCamera and Tiles overwrite when they need
        // depth.
        var go = new GameObject(name) { layer = layer };
        if (tag != null) go.tag = tag;
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Each call adds another collider, so one object can carry a solid box and a larger trigger
    /// together. Only the vertical offset can be set, and it shifts the box centre up from the
    /// object's position.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false, float offsetY = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        box.offset = new Vector2(0, offsetY);
        return box;
    }

    /// <summary>
    /// The defaults are gravity scale 1 and mass 1. A gravity scale of 0, as the player projectile
    /// and the rope anchor use, gives a body that gravity does not pull.
    /// </summary>
    static Rigidbody2D Body(GameObject go, float gravityScale = 1, float mass = 1)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = gravityScale;
        rb.mass = mass;
        return rb;
    }

    static AudioClip Clip(string name) => new AudioClip(name);
    /// <summary>
    /// This always gives two clips, named with the suffixes 0 and 1: Clips("Frog") gives Frog0 and
    /// Frog1.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { Clip(name + "0"), Clip(name + "1") };

    static ParticleSystem Particles(string name, float x = 0, float y = 0, Transform parent = null) =>
        Make(name, x, y, parent).AddComponent<ParticleSystem>();

    static Button Button(string name, Transform parent, Action onClick)
    {
        // Every button also gets an Image, because SceneMenu tints buttons through
        // GetComponent<Image>. The listener wraps onClick in a lambda, so a handler can be a
        // method group or a closure that carries arguments.
        var go = Make(name, 0, 0, parent);
        var button = go.AddComponent<Button>();
        go.AddComponent<Image>();
        button.onClick.AddListener(() => onClick());
        return button;
    }

    static GameObject Inactive(GameObject go)
    {
        // The same object is returned, so deactivation can happen inside an assignment. An object
        // that is inactive when the builder returns is not woken by the host until it is
        // activated.
        go.SetActive(false);
        return go;
    }

    static void MusicMenu()
    {
        // The main menu and the scene menu both use this. The AudioSource plays on awake and
        // loops, and MenuMusic sits on the same object.
        const string name = "MusicMenu";
        var go = Make(name);
        var music = go.AddComponent<AudioSource>();
        music.playOnAwake = true;
        music.loop = true;
        music.clip = Clip(name);
        go.AddComponent<MenuMusic>();
    }

    // The solid box at a creature's feet that keeps it on its ground while its detector sleeps.
    static void Feet(GameObject creature)
    {
        Vector3 p = creature.transform.position;
        // An offset of -0.4 with a height of 0.2 puts the box's bottom 0.5 below the creature's
        // centre, at the bottom of a 1-unit creature box. A frog at y 0.5 gets feet from y 0 to
        // 0.2, resting on the ground top at 0. Register sets FeetLayer to ignore PlayerLayer.
        Box(Make(creature.name + "Feet", p.x, p.y, creature.transform, null, FeetLayer), 0.8f, 0.2f, false, -0.4f);
    }

    static Camera MainCamera(float x, float y)
    {
        var go = Make("Main Camera", x, y, null, "MainCamera");
        // Make leaves the camera at z 0, so it is moved back to z -10 with the scene at z 0 ahead
        // of it. Its Animator starts disabled, and only Intro turns it on.
        go.transform.position = new Vector3(x, y, -10);
        go.AddComponent<Animator>().enabled = false;
        go.AddComponent<VignetteAndChromaticAberration>();
        return go.AddComponent<Camera>();
    }

    // ---------------------------------------------------------------- menus

    static void Logo()
    {
        // The logo scene holds only a MenuController flagged isLoadScene, and every other field of
        // it stays unset.
        Make("MenuController").AddComponent<MenuController>().isLoadScene = true;
    }

    static void Intro()
    {
        MainCamera(0, 0).GetComponent<Animator>().enabled = true;
        var handler = Make("SceneHandler");
        handler.AddComponent<AudioSource>().playOnAwake = true;
        // The intro uses sceneNum 0, while Level sets 1 to 10.
        handler.AddComponent<SceneHandler>().sceneNum = 0;
    }

    static void MainMenu()
    {
        MusicMenu();
        var menu = Make("MenuController").AddComponent<MenuController>();
        menu.isMainScene = true;
        var panel = Make("PanelButtons");
        // The continue, scenes, credits, purchase, rate and web buttons are made as children of
        // this panel. CloseCreditsButton goes under the credits object, which starts inactive.
        menu.panelButtons = panel;
        menu.logo = Make("Logo");
        menu.dust = Make("Dust");
        menu.credits = Inactive(Make("Credits"));
        Button("ContinueButton", panel.transform, menu.ContinueButton);
        Button("ScenesButton", panel.transform, () => menu.GoToScene("Scene_Menu"));
        Button("CreditsButton", panel.transform, menu.CreditsButton);
        Button("CloseCreditsButton", menu.credits.transform, menu.CloseCreditsButton);
        // The purchase and restore handlers receive fixed numbers exactly as written here. The
        // purchase button in SceneMenu passes 2 instead.
        menu.purchaseButton = Button("PurchaseButton", panel.transform, () => menu.PurchasePanelButton(1)).gameObject;
        menu.restorePurchasesButton = Button("RestorePurchasesButton", null, () => menu.RestorePurchasesPanelButton(3)).gameObject;
        Button("RateButton", panel.transform, menu.RateAPPButton);
        Button("WebButton", panel.transform, () => menu.OpenURL("https://example.com"));
    }

    static void SceneMenu()
    {
        MusicMenu();
        var menu = Make("MenuController").AddComponent<MenuController>();
        menu.isMenuScene = true;
        // enabledButton is opaque white, while every scene button below starts tinted 90, 90, 90.
        menu.enabledButton = new Color32(255, 255, 255, 255);
        menu.buttons = new GameObject[9];
        // Nine buttons cover Scene_1 to Scene_9: pass i uses "Scene_" + (i + 1), so i = 0 opens
        // Scene_1. The name is a local of each pass, so each closure keeps its own scene.
        for (int i = 0; i < 9; i++)
        {
            string scene = "Scene_" + (i + 1);
            Button button = Button("SceneButton" + (i + 1), null, () => menu.GoToSceneFromScenesButtons(scene));
            // Only the first scene's button is enabled at build time; the other eight start
            // disabled.
            button.enabled = i == 0;
            button.GetComponent<Image>().color = new Color32(90, 90, 90, 255);
            menu.buttons[i] = button.gameObject;
        }
        menu.purchaseButton = Button("PurchaseButton", null, () => menu.PurchasePanelButton(2)).gameObject;
        // Scene_10 has no numbered button. It is reached only through this button, which starts
        // inactive.
        menu.bonusSceneButton = Inactive(Button("BonusSceneButton", null, () => menu.GoToSceneFromScenesButtons("Scene_10")).gameObject);
        Button("BackButton", null, () => menu.GoToScene("Scene_Main"));
    }

    static void Purchase()
    {
        var menu = Make("MenuController").AddComponent<MenuController>();
        menu.isPurchaseScene = true;
        menu.purchasePanel = Inactive(Make("PurchasePanel"));
        menu.restorePurchasePanel = Inactive(Make("RestorePurchasePanel"));
        // Both close buttons call the same handler. Each sits under its own panel, which starts
        // inactive, so a button is active only while its panel is.
        Button("ClosePurchaseButton", menu.purchasePanel.transform, menu.ClosePurchasePanelButton);
        Button("CloseRestoreButton", menu.restorePurchasePanel.transform, menu.ClosePurchasePanelButton);
    }

    // ---------------------------------------------------------------- prefabs

    static GameObject ParticlePrefab(string name)
    {
        var go = Make(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<AudioSource>();
        // Trail is the prefab's first child, which the level reads with GetChild(0) to fill
        // trailParticles.
        Particles("Trail", 0, 0, go.transform);
        return go;
    }

    static GameObject ImpactPrefab(string name)
    {
        var go = Make(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<AudioSource>();
        go.AddComponent<Light>();
        // The impact effect carries a Light together with MagicLightFade, besides its particles
        // and sound.
        go.AddComponent<MagicLightFade>();
        return go;
    }

    // A projectile body with its flight particle (with a trail) and its impact effect, all prefabs.
    static GameObject Projectile(string name, float gravityScale, float radius, out GameObject particle, out GameObject impact)
    {
        var go = Make(name);
        Body(go, gravityScale);
        go.AddComponent<CircleCollider2D>().radius = radius;
        particle = ParticlePrefab(name + "Particle");
        impact = ImpactPrefab(name + "Impact");
        // Host.Prefab takes each object, with its descendants, out of the live scene, so none of
        // the three is woken or updated until instantiated. Scripts added to them later, such as
        // PlayerProjectile, stay dormant as well.
        Host.Prefab(particle);
        Host.Prefab(impact);
        Host.Prefab(go);
        return go;
    }

    static GameObject EffectPrefab(string name)
    {
        var go = Make(name);
        // Unlike the projectile parts, these effect prefabs hold only a particle system, with no
        // sound or light.
        go.AddComponent<ParticleSystem>();
        Host.Prefab(go);
        return go;
    }

    // ---------------------------------------------------------------- level

    static void Level(int sceneNum)
    {
        // On the first level, the player's movement, the UI camera and the pause canvas start off
        // and both instruction flags are on. Every other level starts with all of these reversed.
        bool first = sceneNum == 1;
        // Ground is 272 wide and centred at x 126, so it spans x -10 to 262 with its top at y 0.
        // The ledge spans x 14 to 20 and y 0 to 1.5. The pit floor spans x 262 to 300 with its top
        // at y -12, so the drop starts where the ground ends. CliffHigh is a trigger over x 254 to
        // 262, the last stretch before the pit.
        Make("Ground", 126, -1, null, "Ground", GroundLayer).AddComponent<BoxCollider2D>().size = new Vector2(272, 2);
        Make("Ledge", 17, 0.75f, null, "Ground", GroundLayer).AddComponent<BoxCollider2D>().size = new Vector2(6, 1.5f);
        Make("PitFloor", 281, -13, null, "Ground", GroundLayer).AddComponent<BoxCollider2D>().size = new Vector2(38, 2);
        Box(Make("CliffHigh", 258, 1.5f, null, "CliffHigh"), 8, 3, true);

        // Player
        var player = Make("Player", 0, 1, null, "Player", PlayerLayer);
        // The player stands at y 1 with a 2-high capsule, so it spans y 0 to 2 and rests on the
        // ground top. Its gravity scale is twice the default.
        Body(player, 2);
        var playerColl = player.AddComponent<CapsuleCollider2D>();
        playerColl.size = new Vector2(0.8f, 2);
        var playerSound = player.AddComponent<AudioSource>();
        var playerAnim = player.AddComponent<Animator>();
        // The ground bool is set before any script runs, so the player starts as if it had already
        // landed.
        playerAnim.SetBool("ground", true);
        var movement = player.AddComponent<PlayerMovement>();
        var rope = player.AddComponent<PlayerRope>();
        var state = player.AddComponent<PlayerState>();
        var drag = player.AddComponent<PlayerDrag>();
        var interaction = player.AddComponent<PlayerInteraction>();
        // The small solid box on ArmR2 is later handed to the insect as playerArmColl. It is on
        // PlayerLayer, which the feet layer never meets.
        var arm = Make("ArmR2", 0.45f, 1.5f, player.transform, null, PlayerLayer);
        var armColl = Box(arm, 0.3f, 0.3f);
        // The death collider is a trigger capsule smaller than the body capsule, 0.6 by 1.6
        // against 0.8 by 2, and both are centred at y 1. PlayerRope gets it as its only death
        // collider.
        var death = Make("DeathCollider", 0, 1, player.transform, null, PlayerLayer).AddComponent<CapsuleCollider2D>();
        death.size = new Vector2(0.6f, 1.6f);
        death.isTrigger = true;
        var groundState = Make("GroundState", 0, 0, player.transform).transform;
        var spawn = Make("SpawnPosition", 0.9f, 1.5f, player.transform).transform;
        var dragPos = Make("DragPos", -2, 3, player.transform).transform;
        // Movement and rope share this one jump dust system, and they share the land clip in the
        // same way below.
        var jumpDust = Particles("JumpDust");
        movement.enabled = !first;
        movement.groundState = groundState;
        movement.groundStateLimit = Make("GroundStateLimit", 0.6f, 0.4f, player.transform).transform;
        movement.groundStateSize = new Vector2(0.6f, 0.1f);
        movement.groundLayer = 1 << GroundLayer;
        movement.playerAnim = playerAnim;
        movement.jumpDust = jumpDust;
        movement.playerRunning = Clip("Running");
        movement.playerWalking = Clip("Walking");
        movement.playerStand = Clip("Stand");
        movement.playerLand = Clip("Land");
        rope.deathColliders = new[] { death };
        rope.playerAnim = playerAnim;
        rope.groundState = groundState;
        rope.groundLayer = 1 << GroundLayer;
        rope.leftArm = Make("LeftArm", -0.3f, 1.4f, player.transform).transform;
        rope.leftLeg = Make("LeftLeg", -0.2f, 0.4f, player.transform).transform;
        rope.jumpDust = jumpDust;
        rope.ropeEnter = Clips("RopeEnter");
        rope.ropeMove = Clips("RopeMove");
        rope.playerLand = movement.playerLand;
        rope.enableRopeIns = true;
        drag.playerAnim = playerAnim;
        interaction.anim = playerAnim;
        // The player projectile has gravity scale 0. Its flight and impact prefabs come back
        // through the out parameters so the shot script can reference them.
        interaction.projectile = Projectile("PlayerProjectile", 0, 0.2f, out GameObject particle, out GameObject impact);
        var shot = interaction.projectile.AddComponent<PlayerProjectile>();
        shot.projectileParticle = particle;
        // GetChild(0) is the Trail child that ParticlePrefab made.
        shot.trailParticles = new[] { particle.transform.GetChild(0).gameObject };
        shot.impactParticle = impact;
        // The rotation is set on the flight particle prefab, so every instance carries it.
        particle.AddComponent<MagicRotation>().rotateVector = new Vector3(0, 0, 360);
        interaction.spawnPosition = spawn;

        // Cameras and UI
        var camera = MainCamera(1.3f, 3.2f);
        // The camera starts at (1.3, 3.2) and follows the player with y kept between -20 and 20.
        // Movement and rope hold the same follow script.
        var follow = camera.gameObject.AddComponent<Camera2DFollow>();
        follow.target = player.transform;
        follow.minPosY = -20;
        follow.maxPosY = 20;
        movement.camera2DFollow = follow;
        rope.camera2DFollow = follow;
        var uiCamera = Make("UI Camera").AddComponent<Camera>();
        uiCamera.enabled = !first;
        var adjust = Make("UIAdjust").AddComponent<UIAdjustScreen>();
        adjust.uiCamera = uiCamera;
        adjust.side = 1;
        adjust.offset = -1;
        var controls = Make("Controls").AddComponent<Animator>();
        rope.controlAnim = controls;
        Make("EventSystem").AddComponent<EventSystem>();

        var handlerObj = Make("SceneHandler");
        // The level music lives on the SceneHandler object. The pause manager's sceneHandler field
        // receives this AudioSource, not the SceneHandler script.
        var music = handlerObj.AddComponent<AudioSource>();
        music.playOnAwake = true;
        music.loop = true;
        music.clip = Clip("SceneMusic");
        var handler = handlerObj.AddComponent<SceneHandler>();
        handler.sceneNum = sceneNum;
        handler.playerMovement = movement;
        handler.uiCamera = uiCamera;
        state.sceneHandler = handler;

        var canvas = Make("PauseCanvas");
        var pause = canvas.AddComponent<CanvasPauseManager>();
        pause.sceneHandler = music;
        var pauseButton = Button("PauseButton", canvas.transform, pause.ButtonPause).gameObject;
        pause.imagePauseBG = Inactive(Make("ImagePauseBG", 0, 0, canvas.transform));
        pause.buttonHome = Inactive(Button("HomeButton", canvas.transform, pause.ButtonHome).gameObject);
        pause.buttonSound = Inactive(Button("SoundButton", canvas.transform, pause.ButtonSound).gameObject);
        // The canvas is deactivated only after its children are made. On the first level it is
        // inactive when the build ends, so its scripts are not woken until something activates it,
        // although the pause button is already wired.
        canvas.SetActive(!first);
        handler.pauseCanvas = canvas;

        var bar = Make("Bar").AddComponent<BarController>();
        bar.playerState = state;
        // The bar's Animator also serves as the instructions' animUI, and its particle system is
        // shared the same way.
        bar.barAnim = bar.gameObject.AddComponent<Animator>();
        bar.barParticle = Particles("BarParticle", 0, 0, bar.transform);
        interaction.barController = bar;
        var instructions = Make("Instructions").AddComponent<InstructionsController>();
        instructions.playerMovement = movement;
        instructions.enableStartIns = first;
        instructions.enableUIIns = first;
        instructions.uiCamera = uiCamera;
        instructions.animUI = bar.barAnim;
        instructions.controlAnim = controls;
        instructions.pauseButton = pauseButton;
        instructions.barParticle = bar.barParticle;
        // DelatePrefsValues is added on every level, with no fields set.
        Make("DelatePrefs").AddComponent<DelatePrefsValues>();

        // Target
        Target(Box(Make("Target", 26, 2), 1, 1, true).gameObject, interaction, movement);

        // Plant
        // Faces left by its scale; its solid box is the stem, behind both spawn points.
        var plantObj = Make("Plant", 40, 0.75f, null, "PlantEnemie");
        plantObj.transform.localScale = new Vector3(-1, 1, 1);
        Box(plantObj, 0.4f, 1.5f).offset = new Vector2(-0.6f, 0);
        plantObj.AddComponent<Animator>();
        var plant = plantObj.AddComponent<PlantController>();
        plant.isFacingLeft = true;
        plant.player = player.transform;
        // This reuses the particle and impact variables from the player's call. Projectile writes
        // new prefabs into them before the plant's projectile reads them.
        plant.projectile = Projectile("PlantProjectile", 1, 0.15f, out particle, out impact);
        var poo = plant.projectile.AddComponent<PlantProjectile>();
        poo.projectileParticle = particle;
        poo.trailParticles = new[] { particle.transform.GetChild(0).gameObject };
        poo.impactParticle = impact;
        plant.muzzleParticle = EffectPrefab("MuzzleParticle");
        // These markers are children of the plant but are placed in world coordinates. With the
        // plant at x 40 facing left, its sight runs from x 39.4 back to x 32, a span of 7.4 units.
        plant.spawnPosition = Make("PlantSpawn", 39.6f, 0.3f, plantObj.transform).transform;
        plant.startSight = Make("StartSight", 39.4f, 1, plantObj.transform).transform;
        plant.endSight = Make("EndSight", 32, 1, plantObj.transform).transform;
        Target(plantObj, interaction, movement);

        // Frog
        var frogObj = Make("Frog", 55, 0.5f, null, "Enemie");
        // The frog's mass is 20, against the player's 1.
        Body(frogObj, 1, 20);
        Box(frogObj, 1, 1);
        Feet(frogObj);
        var frogSound = frogObj.AddComponent<AudioSource>();
        var frog = frogObj.AddComponent<FrogController>();
        frog.anim = frogObj.AddComponent<Animator>();
        frog.playerColl = playerColl;
        // The impact trigger is 1.1 square, so it reaches 0.05 past the frog's 1-unit solid box on
        // each side.
        frog.impactColl = Box(Make("FrogImpact", 55, 0.5f, frogObj.transform), 1.1f, 1.1f, true);
        frog.thrustY = 80;
        frog.jumpNum = 3;
        var croak = frogObj.AddComponent<FrogSound>();
        croak.frogMovement = frog;
        croak.frogSound = Clips("Frog");
        Target(frogObj, interaction, movement);

        // Insect
        var insectObj = Make("Master_Insect", 65, 0.5f, null, "Enemie");
        Body(insectObj, 0.1f);
        Box(insectObj, 1, 1);
        Feet(insectObj);
        insectObj.AddComponent<AudioSource>();
        var insect = insectObj.AddComponent<InsectController>();
        insect.speed = 1;
        // InsectGround at y 0 is the bottom edge of the insect's 1-unit box. The patrol markers at
        // x 65 and 70 are top-level objects, so they stay put while the insect moves.
        insect.groundState = Make("InsectGround", 65, 0, insectObj.transform).transform;
        insect.groundStateSize = new Vector2(0.4f, 0.1f);
        insect.groundLayer = 1 << GroundLayer;
        insect.anim = insectObj.AddComponent<Animator>();
        insect.playerColl = playerColl;
        insect.playerArmColl = armColl;
        insect.impactColl = Box(Make("InsectImpact", 65, 0.5f, insectObj.transform), 1.1f, 1.1f, true);
        insect.startPos = Make("InsectStart", 65, 0.5f).transform;
        insect.endPos = Make("InsectEnd", 70, 0.5f).transform;
        var buzz = insectObj.AddComponent<InsectSound>();
        buzz.insectController = insect;
        buzz.insectSound = Clips("Insect");
        // AttachState runs each behaviour when its state is entered. Only the Run behaviour has
        // isRunning set.
        Host.AttachState(insect.anim, "fly", new InsectAnimBehavior { sound = Clip("InsectFly") });
        Host.AttachState(insect.anim, "Run", new InsectAnimBehavior { sound = Clip("InsectRun"), isRunning = true });
        // All three transitions lead to Run: two fire on the grounded bool, and the one from sleep
        // fires on wakeUp.
        Host.Transition(insect.anim, "", "grounded", "Run");
        Host.Transition(insect.anim, "fly", "grounded", "Run");
        Host.Transition(insect.anim, "sleep", "wakeUp", "Run");
        Target(insectObj, interaction, movement);

        // Turtle
        var turtleObj = Make("Turtle", 80, 0.6f, null, "Enemie");
        Body(turtleObj);
        // The turtle has a 1.6 by 1.2 solid box and a 1.8 by 1.4 trigger, which is 0.1 larger on
        // each side. It patrols between top-level markers at x 80 and 86.
        Box(turtleObj, 1.6f, 1.2f);
        Box(turtleObj, 1.8f, 1.4f, true);
        turtleObj.AddComponent<AudioSource>();
        turtleObj.AddComponent<Animator>();
        var turtle = turtleObj.AddComponent<TurtleController>();
        turtle.playerMovement = movement;
        turtle.speed = 1;
        turtle.leftPos = Make("TurtleLeft", 80, 0.6f).transform;
        turtle.rightPos = Make("TurtleRight", 86, 0.6f).transform;
        turtle.sounds = Clips("Turtle");
        Target(turtleObj, interaction, movement);

        // Falling rock
        var fallingRock = Make("FallingRock", 92, 4);
        fallingRock.AddComponent<Animator>();
        fallingRock.AddComponent<AudioSource>();
        // The Rock child holds the collider, the Rock tag and the TargetController, while its
        // FallingRock parent holds the Animator and the sound.
        var rockObj = Make("Rock", 92, 4, fallingRock.transform, "Rock");
        rockObj.AddComponent<PolygonCollider2D>();
        Target(rockObj, interaction, movement);

        // Rope
        var ropeObj = Make("Rope", 100, 0);
        ropeObj.AddComponent<LineRenderer>();
        var line = ropeObj.AddComponent<UseLineRenderer>();
        line.leaves = Particles("RopeLeaves", 100, 12);
        // The anchor at y 13 has gravity scale 0 and starts the chain. Each link is hinged to the
        // body made just before it, so links must be made top-down.
        Rigidbody2D previous = Body(Make("RopeAnchor", 100, 13), 0);
        for (int i = 0; i < 24; i++)
        {
            // Links are 0.5 apart from y 12.5 downward: link 0 is at 12.5 and link 23 at 12.5 -
            // 11.5 = 1. Each box is 0.4 tall, which leaves 0.1 between links.
            var link = Make("Link" + i, 100, 12.5f - 0.5f * i, ropeObj.transform, "rope2D");
            var linkBody = Body(link);
            Box(link, 0.2f, 0.4f);
            link.AddComponent<HingeJoint2D>().connectedBody = previous;
            previous = linkBody;
        }

        // Movable objects and water
        Box(Make("Water", 122, 0.25f, null, "Water"), 8, 0.5f, true);
        // Both movable objects share one dragPos, the player's child at (-2, 3).
        var trunk = MovableObject("MO Trunk", 114, 2, 0.6f, movement, drag, state, dragPos);
        trunk.endPosWater = Make("EndPosWater", 124, 0.3f).transform;
        trunk.speedOnWater = 0.5f;
        trunk.moveObjectOnWater = true;
        MovableObject("MO Rock", 132, 0.8f, 0.8f, movement, drag, state, dragPos);

        // Platforms
        var gravityPlatform = Make("GravityPlatform", 145, 0.25f, null, null, GroundLayer);
        Body(gravityPlatform);
        Box(gravityPlatform, 2, 0.5f);
        Box(gravityPlatform, 2, 0.8f, true, 0.3f);
        gravityPlatform.AddComponent<PlatformController>().gravityPlatform = true;
        Box(Make("Water2", 152, 0.25f, null, "Water"), 4, 0.5f, true);
        // The water platform starts at y 2 over Water2, which spans x 150 to 154. Unlike the first
        // platform, it has isWaterGravity set and a splash effect.
        var waterPlatformObj = Make("WaterPlatform", 152, 2, null, null, GroundLayer);
        Body(waterPlatformObj);
        Box(waterPlatformObj, 2, 0.5f);
        Box(waterPlatformObj, 2, 0.8f, true, 0.3f);
        waterPlatformObj.AddComponent<AudioSource>();
        var waterPlatform = waterPlatformObj.AddComponent<PlatformController>();
        waterPlatform.gravityPlatform = true;
        waterPlatform.isWaterGravity = true;
        waterPlatform.splash = Particles("PlatformSplash");
        // Exactly one direction flag is set on each moving platform; see MovingPlatform.
        MovingPlatform("MovingPlatformH", 160, 1.5f, true);
        MovingPlatform("MovingPlatformV", 168, 1, false);

        // Elevator and levers
        var elevatorObj = Make("Elevator", 185, 0.25f, null, null, GroundLayer);
        Box(elevatorObj, 3, 0.5f);
        Box(elevatorObj, 3, 0.8f, true, 0.3f);
        elevatorObj.AddComponent<AudioSource>();
        // The elevator has no Rigidbody2D. It moves between markers at y 0.25 and 5, with the
        // pulley at y 9, and the rope sprites at x 183.5 and 186.5 line up with the edges of its
        // 3-wide box.
        var elevator = elevatorObj.AddComponent<ElevatorController>();
        elevator.speed = 1;
        elevator.bottomPos = Make("ElevatorBottom", 185, 0.25f).transform;
        elevator.topPos = Make("ElevatorTop", 185, 5).transform;
        elevator.pulley = Make("Pulley", 185, 9).transform;
        elevator.ropeLeft = Make("ElevatorRopeLeft", 183.5f, 6).AddComponent<SpriteRenderer>();
        elevator.ropeRight = Make("ElevatorRopeRight", 186.5f, 6).AddComponent<SpriteRenderer>();
        elevator.sounds = Clips("Elevator");
        var leaver0 = Leaver("Leaver0", 181.5f, 0, elevator, movement, state);
        var leaver1 = Leaver("Leaver1", 188.5f, 1, elevator, movement, state);
        // Each lever needs the other's Animator, so the two are linked only after both exist.
        leaver0.otherLeaver = leaver1.GetComponent<Animator>();
        leaver1.otherLeaver = leaver0.GetComponent<Animator>();

        // Object groups
        var forest = Make("ForestObjects");
        // ForestObjects starts active and CaveObjects inactive, so only the forest group is woken
        // at load. The shared trigger at x 195 holds this pair, and the individual trigger at x
        // 251 has its own pair with isIndividual set.
        var cave = Inactive(Make("CaveObjects"));
        var shared = Box(Make("ObjectsStateShared", 195, 1), 1, 2, true).gameObject.AddComponent<SceneObjectsState>();
        shared.sceneHandler = handler;
        shared.firstObjectGroup = new[] { forest };
        shared.secondObjectGroup = new[] { cave };
        var individual = Box(Make("ObjectsStateIndividual", 251, 1), 1, 2, true).gameObject.AddComponent<SceneObjectsState>();
        individual.sceneHandler = handler;
        individual.isIndividual = true;
        individual.firstObjectGroup = new[] { Make("ForestObjects2") };
        individual.secondObjectGroup = new[] { Inactive(Make("CaveObjects2")) };

        // Goal
        var goalObj = Make("Goal", 212, 1.5f, null, "Goal");
        // The goal's trigger box starts disabled.
        Box(goalObj, 2, 3, true).enabled = false;
        goalObj.AddComponent<AudioSource>().volume = 0.3f;
        var goal = goalObj.AddComponent<GoalMain>();
        // There is one image slot per goal trigger. Trigger i sits at x 200 + 3i (200, 203 and
        // 206) and gets triggerNum i, which indexes this array.
        goal.triggersImage = new SpriteRenderer[3];
        goal.completedEffects = new[] { Inactive(Make("GoalEffect0", 212, 1.5f)), Inactive(Make("GoalEffect1", 212, 1.5f)) };
        goal.playerOnGoal = EffectPrefab("PlayerOnGoal");
        goal.triggerEffectUI = Inactive(Make("TriggerEffectUI"));
        goal.playerOnGoalSound = Clip("Goal");
        // All three triggers share this one activated-effect prefab, made once before the loop.
        var triggerActivated = EffectPrefab("GoalTriggerActivated");
        for (int i = 0; i < 3; i++)
        {
            goal.triggersImage[i] = Make("TriggerImage" + i).AddComponent<SpriteRenderer>();
            var triggerObj = Make("GoalTrigger" + i, 200 + 3 * i, 1);
            Box(triggerObj, 0.8f, 2, true);
            triggerObj.AddComponent<AudioSource>();
            var trigger = triggerObj.AddComponent<GoalTrigger>();
            trigger.goalMain = goal;
            trigger.triggerNum = i;
            trigger.goalTriggerEffect = Particles("GoalTriggerEffect" + i, 200 + 3 * i, 1);
            trigger.GoaltriggerActivated = triggerActivated;
        }

        // Terrain limit
        var limit = Make("LimitTerrain", 224, 0);
        limit.AddComponent<LimitTerrain>().playerMovement = movement;
        // Only the child Limit, at x 230, has a collider: a 0.5-wide trigger holding
        // LimitTerrainTrigger. Its parent holds LimitTerrain.
        Box(Make("Limit", 230, 1, limit.transform), 0.5f, 2, true).gameObject.AddComponent<LimitTerrainTrigger>();

        // Scenery
        var craterObj = Make("Crater", 238, 0.25f);
        // The crater's trigger starts disabled. Its two eruption systems sit at y 0.5 and y 1.
        Box(craterObj, 1, 0.5f, true).enabled = false;
        craterObj.AddComponent<AudioSource>();
        craterObj.AddComponent<CraterState>().eruption = new[] { Particles("Eruption0", 238, 0.5f), Particles("Eruption1", 238, 1) };
        var sprayObj = Make("CraterSpray", 241, 0.5f);
        sprayObj.AddComponent<Animator>();
        // The spray's AudioSource is added to the same object and handed straight to its
        // controller.
        sprayObj.AddComponent<CraterSprayController>().craterSpraySound = sprayObj.AddComponent<AudioSource>();
        var caveLight = Make("CaveLight", 244, 3).AddComponent<CaveLight>();
        // The light's two colours are both white and differ only in alpha, 0 against 255.
        caveLight.currAlpha = new Color32(255, 255, 255, 0);
        caveLight.newAlpha = new Color32(255, 255, 255, 255);
        caveLight.lightRay = Make("LightRay", 244, 3, caveLight.transform).AddComponent<SpriteRenderer>();
        caveLight.lightFlash = Make("LightFlash", 244, 3, caveLight.transform).AddComponent<SpriteRenderer>();
        var treeObj = Make("Tree", 247, 2);
        Box(treeObj, 2, 4, true);
        treeObj.AddComponent<Animator>();
        treeObj.AddComponent<AudioSource>();
        treeObj.AddComponent<TreeState>().playerMovement = movement;
        // TreeTop is a separate top-level object. It is given the player and the tree's transform
        // as its reference.
        var treeTop = Make("TreeTop", 247, 4.5f).AddComponent<TreeFollow>();
        treeTop.player = player.transform;
        treeTop.reference = treeObj.transform;
        treeTop.move = 0.1f;
        treeTop.limit = 0.3f;
        var parallax = Make("Parallax").AddComponent<ScrollParallax>();
        // Each layer has three tiles spaced 20 apart, equal to backgroundSize. Each layer's z
        // matches the PosZ field set below: 30, 40 and 50.
        parallax.backgroundSize = 20;
        parallax.parallaxSpeed = 0.5f;
        parallax.layers_one = Tiles("LayerOne", parallax.transform, 30);
        parallax.layers_two = Tiles("LayerTwo", parallax.transform, 40);
        parallax.layers_three = Tiles("LayerThree", parallax.transform, 50);
        parallax.layer_OnePosZ = 30;
        parallax.layer_TwoPosZ = 40;
        parallax.layer_TrheePosZ = 50;
    }

    static void Target(GameObject go, PlayerInteraction interaction, PlayerMovement movement)
    {
        // Every target gets the same player interaction and movement references.
        var target = go.AddComponent<TargetController>();
        target.playerInteraction = interaction;
        target.playerMovement = movement;
    }

    static ObjectMovil MovableObject(string name, float x, float w, float h, PlayerMovement movement, PlayerDrag drag, PlayerState state, Transform dragPos)
    {
        // The centre sits at y h/2, so the bottom rests on the ground top at y 0: the 0.6-high
        // trunk sits at y 0.3.
        var go = Make(name, x, h / 2);
        // The gravity scale of 2 matches the player's.
        Body(go, 2);
        Box(go, w, h);
        go.AddComponent<AudioSource>();
        var obj = go.AddComponent<ObjectMovil>();
        obj.playerMovement = movement;
        obj.playerDrag = drag;
        obj.playerState = state;
        obj.particleEffect = Particles(name + " Dust", x, 0, go.transform);
        obj.dragPos = dragPos;
        obj.playerPos = movement.transform;
        obj.dragSound = Clip("Drag");
        obj.onGroundSound = Clip("OnGround");
        obj.onWaterSound = Clip("OnWater");
        obj.splash = Particles(name + " Splash");
        // The detector is a trigger h + 0.4 tall, raised by 0.2, so it shares the object's bottom
        // and reaches 0.4 above its top. For the trunk it spans y 0 to 1.0.
        obj.objectDetector = Box(Make(name + " Detector", x, h / 2, go.transform), w, h + 0.4f, true, 0.2f).gameObject;
        obj.isGroundObj = true;
        return obj;
    }

    static void MovingPlatform(string name, float x, float y, bool horizontal)
    {
        var go = Make(name, x, y, null, null, GroundLayer);
        Box(go, 2, 0.3f);
        Box(go, 2, 0.6f, true, 0.3f);
        var platform = go.AddComponent<PlatformController>();
        // Exactly one direction flag is set. Horizontal platforms get moveDistance 3 and vertical
        // ones 2.
        platform.horMovePlatform = horizontal;
        platform.verMovePlatform = !horizontal;
        platform.moveDistance = horizontal ? 3 : 2;
        platform.speed = 1;
    }

    static LeaverController Leaver(string name, float x, int num, ElevatorController elevator, PlayerMovement movement, PlayerState state)
    {
        var go = Make(name, x, 1);
        // The lever's only collider is a trigger circle at y 1.
        var coll = go.AddComponent<CircleCollider2D>();
        coll.isTrigger = true;
        go.AddComponent<Animator>();
        var leaver = go.AddComponent<LeaverController>();
        leaver.elevatorController = elevator;
        leaver.playerMovement = movement;
        leaver.playerState = state;
        leaver.leaverNum = num;
        leaver.leaverSound = Clip("Leaver");
        return leaver;
    }

    static Transform[] Tiles(string name, Transform parent, float z)
    {
        var tiles = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Tile i sits at x -20 + 20i, which gives -20, 0 and 20.
            tiles[i] = Make(name + i, -20 + 20 * i, 0, parent).transform;
            // Make left the tile at z 0, so the position is set again with the layer's depth.
            tiles[i].position = new Vector3(-20 + 20 * i, 0, z);
        }
        return tiles;
    }
}
