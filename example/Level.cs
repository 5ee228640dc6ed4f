/*
 * The level scenes ("level0".."level3") and "tutorialLevel": the level's manager, camera, canvas,
 * the two hero prefabs it instantiates (inactive), and the geometry the hero's raycasts find. The
 * hero runs along -x from the start point (the camera looks that way): a low block, then the long
 * raised block ("highBlock") to climb and jump or flip from its far edge at x = -20; the very high
 * block and the horizontal bar stand in lanes beside them (z = 10 and z = 20). The tutorial turns
 * its camera to a yaw of 90, so its level is turned the same way: there the hero runs along +z.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Water;

public static partial class Scenes
{
    /// <summary>
    /// Gives a collider only, with no renderer; the tag defaults to "plt" unless another is passed.
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag = "plt")
    {
        var box = Go(name, parent, typeof(BoxCollider));
        box.transform.localPosition = position;
        box.GetComponent<BoxCollider>().size = size;
        box.tag = tag;
        return box;
    }

    /// <summary>
    /// The four renderer children are found again by name through Model when the manager's part
    /// arrays are filled.
    /// </summary>
    static Transform Models(Transform parent)
    {
        foreach (var part in new[] { "body", "top", "bottom", "foot" }) Go(part, parent, typeof(SkinnedMeshRenderer));
        return parent;
    }

    /// <summary>
    /// Takes the first direct child with that name; First throws if the hero has none, so every
    /// hero passed to it needs all four parts as direct children.
    /// </summary>
    static SkinnedMeshRenderer Model(GameObject hero, string part) =>
        Enumerable.Range(0, hero.transform.childCount).Select(hero.transform.GetChild).First(c => c.name == part).GetComponent<SkinnedMeshRenderer>();

    /// <summary>
    /// The events are replaced with new ones, so the listeners added here are the only ones;
    /// "locked" chooses the button's default state.
    /// </summary>
    static gameButton GameButton(string name, Transform parent, bool locked, UnityAction down, UnityAction up = null)
    {
        var button = Picture(name, parent, typeof(Animator), typeof(gameButton)).GetComponent<gameButton>();
        button.defaultState = locked ? gameButton.enumState.locked : gameButton.enumState.unlocked;
        button.touchDown = new UnityEvent();
        button.touchUp = new UnityEvent();
        if (down != null) button.touchDown.AddListener(down);
        if (up != null) button.touchUp.AddListener(up);
        return button;
    }

    /// <summary>
    /// Builds back, stickArea and stick under the joystick; the camera joystick passes false for
    /// updateStartPosition and the move joystick true.
    /// </summary>
    static joustick Joystick(string name, Transform parent, bool updateStartPosition)
    {
        var stick = Picture(name, parent, typeof(Animator), typeof(joustick)).GetComponent<joustick>();
        Picture("back", stick.transform);
        Picture("stick", UI("stickArea", stick.transform).transform);
        stick.offset = 60;
        stick.updateStartPosition = updateStartPosition;
        return stick;
    }

    /// <summary>
    /// Placeholder sprites, named as given and kept in the order given.
    /// </summary>
    static Sprite[] Sprites(params string[] names) => names.Select(Art<Sprite>).ToArray();

    static void Level(Vector3 origin, bool tutorial)
    {
        // the manager first: its Start places the hero that the camera's Start looks at
        var manager = Go("levelManager", null, typeof(levelManager)).GetComponent<levelManager>();
        RenderSettings.fog = true; // as the scene's lighting settings bring it
        // Every piece of geometry below uses local positions under this root, so the origin and
        // the yaw move the whole layout. With a yaw of 90 a local (-16, 1.75, 0) lands at origin +
        // (0, 1.75, 16), which is how local -x becomes world +z.
        var world = Go("level", null).transform;
        world.position = origin;
        world.localEulerAngles = new Vector3(0, tutorial ? 90 : 0, 0);
        // A centre of -0.5 and a height of 1 put the ground's top at y 0; only the ground is put
        // on layer 10.
        Box("ground", world, new Vector3(0, -0.5f, 0), new Vector3(300, 1, 300)).layer = 10;
        // lowBlock spans x -8 to -6 with its top at 1.5; highBlock spans x -20 to -12 with its top
        // at 3.5.
        Box("lowBlock", world, new Vector3(-7, 0.75f, 0), new Vector3(2, 1.5f, 6));
        Box("highBlock", world, new Vector3(-16, 1.75f, 0), new Vector3(8, 3.5f, 6));
        // Same x range as lowBlock, but in the z = 10 lane, with its top at 4.8.
        Box("veryHighBlock", world, new Vector3(-7, 2.4f, 10), new Vector3(2, 4.8f, 6));
        var bar = Box("horizontalBar", world, new Vector3(-7, 3.6f, 20), new Vector3(0.3f, 3.6f, 6), "horizontalBar");
        // With its centre shifted down by half its height, the bar's collider reaches from y 0 up
        // to the bar's position at 3.6.
        bar.GetComponent<BoxCollider>().center = new Vector3(0, -1.8f, 0);
        bar.AddComponent<horizontalBar>().horizontalBarTransf = bar.transform;

        // Water and camera are scene roots rather than children of the level root, so the origin
        // and yaw do not move them; the camera gets its own matching yaw below.
        var water = Go("water", null, typeof(MeshRenderer), typeof(WaterBasic));
        var waterMaterial = new Material(Shader.Find("FX/Water (Basic)"));
        waterMaterial.SetVector("WaveSpeed", new Vector4(9, 4.5f, -8, -3.5f));
        waterMaterial.SetFloat("_WaveScale", 0.063f);
        water.GetComponent<MeshRenderer>().sharedMaterial = waterMaterial;

        var camera = Go("MainCamera", null, typeof(Camera), typeof(cameraController), typeof(Blur), typeof(ColorCorrectionCurves), typeof(Twirl), typeof(Vortex));
        camera.tag = "MainCamera";
        // Pitched 20 degrees down, with the same yaw as the level.
        camera.transform.localEulerAngles = new Vector3(20, tutorial ? 90 : 0, 0);
        camera.GetComponent<cameraController>().maxOffset = 5;
        camera.GetComponent<cameraController>().swapTargetSpeed = 30;
        camera.GetComponent<Twirl>().shader = Shader.Find("Hidden/Twirl Effect Shader");
        camera.GetComponent<Vortex>().shader = Shader.Find("Hidden/Twist Effect");

        Effects("audioEffects");
        var ambience = Go("effectsMusic", null, typeof(AudioSource), typeof(effectsMusic));
        ambience.GetComponent<AudioSource>().clip = Art<AudioClip>("ambience");
        // The ambience starts at volume 0, and its effectsMusic component gets a limit of 0.05.
        ambience.GetComponent<AudioSource>().volume = 0;
        ambience.GetComponent<effectsMusic>().volumeLimit = 0.05f;
        Go("screenCapture", null, typeof(screenCaptureScript));
        Go("timeCapture", null, typeof(timeCapture));

        // the move hero: capsule from its feet (2.36 below its position) up, feet and hands as parts
        var moveHero = Off(Go("moveHero", null, typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(heroMoveController)));
        var capsule = moveHero.GetComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, -0.8f, 0);
        // The capsule's bottom is at -0.8 - 3.119289 / 2 ≈ -2.36 and its top at about 0.76.
        capsule.height = 3.119289f;
        capsule.radius = 0.4f;
        var mover = moveHero.GetComponent<heroMoveController>();
        mover.speedRun = 6;
        // Fills the component's own transformPart array, which must already hold at least three
        // slots: 0 footL at z 0.15, 1 footR at z -0.15, both at -2.3, just above the capsule's
        // bottom, and 2 hands at -0.2.
        for (int i = 0; i < 3; i++)
        {
            mover.transformPart[i] = Go(new[] { "footL", "footR", "hands" }[i], moveHero.transform, i < 2 ? new[] { typeof(BoxCollider) } : new Type[0]).transform;
            mover.transformPart[i].localPosition = new Vector3(0, i < 2 ? -2.3f : -0.2f, i == 0 ? 0.15f : i == 1 ? -0.15f : 0);
            if (i < 2)
            {
                // The feet get small 0.2 cube colliders tagged "succes" that start disabled; the
                // hands get no collider.
                mover.transformPart[i].tag = "succes";
                mover.transformPart[i].GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
                mover.transformPart[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        Models(moveHero.transform);

        // the flip hero: 0 ragdoll, 1 body, 2 foot, 3 bottom, 4 armature (the 23 parts), 5 top
        var flipHero = Off(Go("flipHero", null, typeof(Animator), typeof(flipController)));
        var flipper = flipHero.GetComponent<flipController>();
        flipper.heroAnimator = flipHero.GetComponent<Animator>();
        // The ragdoll is created first so it becomes child 0, as the order listed above requires.
        var ragdoll = Off(Go("ragdoll", flipHero.transform, typeof(Rigidbody)));
        for (int i = 0; i < 23; i++)
        {
            // Slot 0 is the ragdoll root itself, and slots 1 to 22 are new children. Slots below
            // 11 keep a kinematic Rigidbody in rigidbodyPartRagdoll (slot 0 uses the root's own),
            // while slots 11 to 22 are bare transforms.
            flipper.transformPartRagdoll[i] = i == 0 ? ragdoll.transform : Go("ragdollPart" + i, ragdoll.transform, i < 11 ? new[] { typeof(Rigidbody) } : new Type[0]).transform;
            if (i < 11) (flipper.rigidbodyPartRagdoll[i] = flipper.transformPartRagdoll[i].GetComponent<Rigidbody>()).isKinematic = true;
        }
        // These four model parts follow the 22 ragdoll parts among the ragdoll's children.
        Models(ragdoll.transform);
        Go("body", flipHero.transform, typeof(SkinnedMeshRenderer));
        Go("foot", flipHero.transform, typeof(SkinnedMeshRenderer));
        Go("bottom", flipHero.transform, typeof(SkinnedMeshRenderer));
        var armature = Go("armature", flipHero.transform).transform;
        Go("top", flipHero.transform, typeof(SkinnedMeshRenderer));
        // the pelvis stands upright at z 180, so its local +y points down to the feet
        var pelvis = Go("pelvis", armature, typeof(Rigidbody), typeof(fallCollision));
        // With the 180° turn, a child at local y 1.17 sits 1.17 below the pelvis, at -2.34 from
        // the hero's origin, close to the move hero's feet at -2.3; local z is unchanged by the
        // turn.
        pelvis.transform.localPosition = new Vector3(0, -1.17f, 0);
        pelvis.transform.localEulerAngles = new Vector3(0, 0, 180);
        pelvis.GetComponent<Rigidbody>().isKinematic = true;
        pelvis.GetComponent<fallCollision>().mainClass = flipper;
        // transformPart must hold 23 slots: 0 is the armature, 1 the pelvis, and 2 to 22 are
        // created below.
        flipper.transformPart[0] = armature;
        flipper.transformPart[1] = flipper.tazHero = pelvis.transform;
        flipper.rigidbodyTaz = pelvis.GetComponent<Rigidbody>();
        for (int i = 2; i < 23; i++)
        {
            // Only slots 5, 6, 7, 14, 16, 17 and 20 get names of their own; the rest are "part"
            // plus the slot index.
            var name = i == 5 ? "footR" : i == 6 ? "footL" : i == 7 ? "toeR" : i == 14 ? "handR" : i == 16 ? "fingerR" : i == 17 ? "handL" : i == 20 ? "head" : "part" + i;
            var part = Go(name, pelvis.transform, i == 5 || i == 6 || i == 14 || i == 17 ? new[] { typeof(BoxCollider) } : new Type[0]);
            // Because the pelvis is turned, footL (6) and footR (5) land at the same z as the move
            // hero's feet (0.15 and -0.15), the hands at local -1.6 end up 0.43 above the hero's
            // origin, and the head at about -0.12.
            part.transform.localPosition = i == 5 || i == 6 || i == 7 ? new Vector3(0, 1.17f, i == 6 ? 0.15f : -0.15f)
                : i == 14 || i == 16 || i == 17 ? new Vector3(0, -1.6f, i == 17 ? 0.3f : -0.3f) : i == 20 ? new Vector3(0, -1.05f, 0) : Vector3.zero;
            // Only the feet and hands carry 0.2 cube colliders, and of these only the feet are
            // tagged "succes", as on the move hero.
            if (part.GetComponent<BoxCollider>() is BoxCollider box) box.size = Vector3.one * 0.2f;
            if (i == 5 || i == 6) part.tag = "succes";
            flipper.transformPart[i] = part.transform;
        }
        Go("face", flipper.transformPart[20], typeof(MeshRenderer));
        Go("hair", flipper.transformPart[20], typeof(MeshRenderer));
        flipper.rightStopaHero = flipper.transformPart[5];
        flipper.rightPalecHero = flipper.transformPart[7];
        flipper.rightFingerTransform = flipper.transformPart[16];
        flipper.headHero = flipper.transformPart[20];

        manager.moveHero = moveHero;
        manager.flipHero = flipHero;
        // 2.37 above the origin is the height at which the move hero's capsule bottom (2.36 below
        // its position) clears the ground top at y 0.
        manager.startInstancePoint = origin + new Vector3(0, 2.37f, 0);
        manager.maxTimer = 60000;
        // The same four body mesh names are given to the menu's manager.
        manager.bodyMeshes = new[] { "bodySmallTopBigBottom", "bodyBigTopBigBottom", "bodyBigTopSmallBottom", "bodySmallTopSmallBottom" }.Select(Art<Mesh>).ToArray();
        var heroes = new[] { moveHero, flipHero, ragdoll };
        // Every part array is ordered move hero, flip hero, ragdoll.
        manager.bodys = heroes.Select(h => Model(h, "body")).ToArray();
        manager.tops = heroes.Select(h => Model(h, "top")).ToArray();
        manager.bottoms = heroes.Select(h => Model(h, "bottom")).ToArray();
        manager.foots = heroes.Select(h => Model(h, "foot")).ToArray();
        manager.bigButtonImages = Sprites("bigReady", "bigForwardFlip", "bigBackFlip", "bigBasicGroup", "bigBlansh", "bigOpen", "bigPike", "bigTwist", "bigOpenOut");
        manager.spriteSideJump = Sprites("sideFeet", "sideHands", "moonOn", "moonOff");
        manager.spriteSideFlip = Sprites("frontFlip", "backFlip");
        manager.spriteFlip = Sprites("none", "basicGroup", "blansh", "open", "pike", "twist");

        var canvas = UI("canvas", null, typeof(CanvasScaler)).transform;
        manager.levelCanvasScaler = canvas.GetComponent<CanvasScaler>();
        manager.levelCanvasScaler.referenceResolution = new Vector2(1920, 1080);
        var game = UI("gamePage", canvas).transform;
        manager.gamePage = game.gameObject;
        // The camera joystick keeps a fixed start position; the move joystick updates it.
        manager.levelJoustick = Joystick("cameraJoystick", game, false);
        manager.levelJoustickMove = Joystick("moveJoystick", game, true);
        // The jump panel starts hidden while the flip panel is left active; the jump button calls
        // jumpOnCollider on touch down.
        manager.letJumpPanel = Off(UI("letJumpPanel", game));
        manager.gameButtonSmallJump = GameButton("smallJumpButton", manager.letJumpPanel.transform, false, manager.jumpOnCollider);
        // gamebuttonObjects must have at least six slots: 0 the jump icon, 1 the flip icon, and 2
        // to 5 the icons of the four buttons below.
        manager.gamebuttonObjects[0] = Picture("icon", manager.gameButtonSmallJump.transform);
        Label("label", manager.gameButtonSmallJump.transform, "Jump");
        manager.letFlipPanel = UI("letFlipPanel", game);
        manager.gameButtonSetFlip = GameButton("setFlipButton", manager.letFlipPanel.transform, false, manager.setFlipButton);
        manager.gamebuttonObjects[1] = Picture("icon", manager.gameButtonSetFlip.transform);
        Label("label", manager.gameButtonSetFlip.transform, "Flip");
        var flipButtons = new[] { "sideButton", "rotateButton", "trick1Button", "trick2Button" };
        for (int i = 0; i < 4; i++)
        {
            // These four buttons start hidden and get no listeners here.
            var button = Off(UI(flipButtons[i], game, typeof(Button))).transform;
            manager.gamebuttonObjects[i + 2] = Picture("icon", button);
            Label("label", button, new[] { "Side", "Direction", "Trick 1", "Trick 2" }[i]);
        }
        // The big button starts hidden and calls setRunState(true) on touch down.
        manager.gameButtonBig = Off(GameButton("bigButton", game, false, () => manager.setRunState(true)));
        manager.bigButtonImage = Picture("icon", manager.gameButtonBig.transform);
        Label("label", manager.gameButtonBig.transform, "Touch");

        var notice = Off(UI("flipNotice", game, typeof(Animator), typeof(flipInfoNotificationPanel)));
        Label("type", notice.transform);
        Label("height", UI("heightGroup", notice.transform).transform);
        var points = UI("pointsGroup", notice.transform).transform;
        Label("points", points);
        Picture("icon", points);
        manager.notificFlipPanel = notice.GetComponent<flipInfoNotificationPanel>();
        manager.notificFlipPanel.disableTime = 2;
        manager.notificFlipPanel.decriptSprite = Sprites("pointsUp", "timeDown");
        manager.comboNotificationPanel = Off(UI("comboPanel", game));
        Label("combo", manager.comboNotificationPanel.transform);
        Label("bonus", manager.comboNotificationPanel.transform);
        Picture("icon", manager.comboNotificationPanel.transform);
        // The score label sits inside the scorePanel picture, whose Image the tutorial later reads
        // through the label's parent.
        manager.timerText = Label("timer", Picture("timerPanel", game).transform);
        manager.textScore = Label("score", Picture("scorePanel", game).transform, "0");
        manager.scoreRewardPanel = UI("rewardPanel", game);
        Label("label", manager.scoreRewardPanel.transform, "5% of the score in coins");
        // Pause acts on touch up, not on touch down.
        var pause = GameButton("pauseButton", game, false, null, manager.pauseOn);
        Label("label", pause.transform, "Pause");

        var end = Off(UI("endPage", canvas, typeof(Animator), typeof(endPage))).GetComponent<endPage>();
        manager.endPage = end.gameObject;
        end.resultTxt = Label("title", end.transform, "Your results");
        end.localScoreTxt = Label("score", end.transform);
        end.bestScoreNameTxt = Label("bestScoreName", end.transform, "Best Score");
        end.bestScoreTxt = Label("bestScore", end.transform);
        end.coinCountTxt = Label("coins", end.transform, "0");
        end.coinCountImgTransform = UI("coinIcon", end.transform).GetComponent<RectTransform>();
        end.speedCoinAnimation = 0.05f;
        // The end page's buttons start locked and act on touch up.
        end.playButton = GameButton("playButton", end.transform, true, null, end.pauseOff).gameObject;
        end.restartButton = GameButton("restartButton", end.transform, true, null, end.restartLevel).gameObject;
        end.homeButton = GameButton("homeButton", end.transform, true, null, end.home).gameObject;
        foreach (var button in new[] { end.playButton, end.restartButton, end.homeButton })
            Label("label", button.transform, char.ToUpper(button.name[0]) + button.name.Substring(1, button.name.Length - 7));
        // The end page and the manager share one transition image.
        end.slowTransitionImage = manager.slowTransitionImage = Picture("transition", canvas);

        // The numbered levels stop here; the tutorial adds its manager and pages.
        if (!tutorial) return;
        var lessons = Go("tutorialManager", null, typeof(tutorialManager)).GetComponent<tutorialManager>();
        manager.tutorialManagerLocal = lessons;
        lessons.levelManagerLocal = manager;
        lessons.localCameraController = camera.GetComponent<cameraController>();
        lessons.pauseButton = pause.gameObject;
        lessons.gameButtonSmallJump = manager.gameButtonSmallJump;
        lessons.gameButtonSetFlip = manager.gameButtonSetFlip;
        lessons.gameButtonBig = manager.gameButtonBig;
        lessons.joustickMove = manager.levelJoustickMove.gameObject;
        // Both joysticks' Images come from Picture, so they exist.
        lessons.gamebuttonObjects[0] = manager.levelJoustick.GetComponent<Image>();
        lessons.gamebuttonObjects[1] = manager.levelJoustickMove.GetComponent<Image>();
        lessons.gamebuttonObjects[2] = manager.textScore.transform.parent.GetComponent<Image>();
        var pages = UI("tutorialPages", canvas).transform;
        string[] texts = { "Welcome to the training", "Swipe the right side to look around", "Good! Now watch the hero", "Walk to the block or the edge",
            "Tap to jump", "Tap to get ready for a flip", "Touch the big button to crouch", "Touch to jump", "Touch for the trick",
            "Touch to open out", "Train again?" };
        // Eleven pages, indexed in text order; only page 0 starts active.
        lessons.tutorialPages = texts.Select((text, i) =>
        {
            var page = UI("page" + i, pages);
            Label("text", page.transform, text);
            return i == 0 ? page : Off(page);
        }).ToArray();
        // Page 9 gets an extra description, and page 10 gets "Yes" and "No" labels, which are
        // labels only, not buttons.
        lessons.tutorialDesc = Label("description", lessons.tutorialPages[9].transform, "Land on your feet").transform;
        Label("yes", lessons.tutorialPages[10].transform, "Yes");
        Label("no", lessons.tutorialPages[10].transform, "No");
        // Unlike the level's "transition" image, the tutorial's transition image starts hidden.
        lessons.slowTransitionImage = Off(Picture("tutorialTransition", canvas));
    }
}
