/*
 * The scenes, built in code as the engine would load them from the scene files (which are not
 * written): every object and inspector value the scripts read, blank placeholder art (named
 * sprites, meshes, materials and clips), and names for what the commands address.
 */
using System;
using System.Linq;
using pkflightdll;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// All four numbered levels map to the same builder at the origin; the tutorial uses an offset
    /// origin and the turned layout.
    /// </summary>
    public static void Register()
    {
        PlayerLoop.RegisterScene("menu", Menu);
        for (int i = 0; i < 4; i++) PlayerLoop.RegisterScene("level" + i, () => Level(Vector3.zero, false));
        PlayerLoop.RegisterScene("tutorialLevel", () => Level(new Vector3(-236f, -41.6f, -10.3f), true));
    }

    /// <summary>
    /// SetParent with false keeps the new object's identity local transform, so it starts at its
    /// parent's origin; with no parent it stays a scene root.
    /// </summary>
    static GameObject Go(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform is put first in the list, so it is added before the other UI components.
    /// </summary>
    static GameObject UI(string name, Transform parent, params Type[] types) => Go(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

    /// <summary>
    /// The text defaults to empty, and Show skips empty texts, so such labels stay out of its
    /// output until something fills them.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = UI(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, params Type[] types) => UI(name, parent, types.Prepend(typeof(Image)).ToArray()).GetComponent<Image>();

    /// <summary>
    /// A placeholder whose only content is its name.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Deactivates the whole object the component sits on and hands the component back for inline
    /// use.
    /// </summary>
    static T Off<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>The scene's sound effects, clips in the index order the scripts use.</summary>
    static void Effects(string name)
    {
        // The level and the menu both call this, under different object names, and get the same
        // eight clips.
        var effects = Go(name, null, typeof(AudioSource), typeof(audioEffects)).GetComponent<audioEffects>();
        effects.clips = new[] { "click", "coins", "buy", "swapPage", "landing", "touch", "fall", "end" }.Select(Art<AudioClip>).ToArray();
    }

    /// <summary>
    /// Clothes("top", 5, 150) gives five items alternating small, big, small, big, small, priced 0,
    /// 150, 300, 450 and 600, with only item 0 purchased; their assets are named like "topMesh0",
    /// "topMaterial0" and "top0".
    /// </summary>
    static cloth[] Clothes(string kind, int count, int step) => Enumerable.Range(0, count).Select(i => new cloth
    {
        type = i % 2 == 0 ? clothType.small : clothType.big,
        mesh = Art<Mesh>(kind + "Mesh" + i),
        material = new Material(Shader.Find(kind + "Material" + i)),
        image = Art<Sprite>(kind + i),
        price = i * step,
        purchased = i == 0
    }).ToArray();

    static void Menu()
    {
        var global = Go("globalManager", null, typeof(globalManager)).GetComponent<globalManager>();
        string[] levelNames = { "Docks", "Roofs", "Forest", "Canyon" };
        int[] levelPrices = { 0, 300, 800, 1500 };
        // Four levels, of which only the first is unlocked, priced 0, 300, 800 and 1500.
        global.gameLevelDefault = levelNames.Select((n, i) => new level
        {
            name = n, image = Art<Sprite>("level" + i), lockedImage = Art<Sprite>("level" + i + "Locked"), unlocked = i == 0, price = levelPrices[i]
        }).ToArray();
        global.topClothesDefault = Clothes("top", 5, 150);
        global.bottomClothesDefault = Clothes("bottom", 4, 150);
        global.footClothesDefault = Clothes("foot", 4, 100);

        var background = Go("background", null);
        var heroShop = Off(Go("heroShop", null));
        var menuMusic = Go("menuMusic", null, typeof(AudioSource), typeof(musicSource));
        menuMusic.GetComponent<AudioSource>().clip = Art<AudioClip>("menuTheme");
        // Must come before the lookup below, which finds "menuAudioEffects" by name.
        Effects("menuAudioEffects");

        var canvas = UI("menuCanvas", null, typeof(menuManager)).transform;
        var menu = canvas.GetComponent<menuManager>();
        var device = Go("deviceOptimizer", null, typeof(deviceOptimizer)).GetComponent<deviceOptimizer>();
        Go("gcSender", null, typeof(gcSender));
        Go("timeCapture", null, typeof(timeCapture));

        menu.menuMusicSourse = menuMusic.GetComponent<AudioSource>();
        menu.menuAudioEffectsSourse = GameObject.Find("menuAudioEffects").GetComponent<AudioSource>();
        var coins = UI("coinPanel", canvas).transform;
        menu.totalCoinTxt = Label("totalCoin", coins);
        menu.changeCoinTxt = Off(Label("changeCoin", coins));
        menu.coinChangeAnimationSpeed = 20;

        string[] panels = { "play", "skills", "shop", "achievements", "leaderboard", "statistics", "settings" };
        var buttons = UI("menuButtons", canvas).transform;
        // For each of the seven panels, the button, the device optimizer's swap button and the
        // panel share index i; the label capitalises the name, so "leaderboard" gives
        // "Leaderboard". Each of these arrays must hold at least seven slots.
        for (int i = 0; i < 7; i++)
        {
            var button = Picture(panels[i] + "Button", buttons);
            Picture("icon", button.transform);
            Label("label", button.transform, char.ToUpper(panels[i][0]) + panels[i].Substring(1));
            menu.menuChangeButtons[i] = button;
            device.menuSwapButtons[i] = button.rectTransform;
            menu.menuPanels[i] = UI(panels[i] + "Panel", canvas).GetComponent<RectTransform>();
        }
        menu.speedTranslate = 6500;

        // play
        var play = menu.menuPanels[0].transform;
        menu.levelImage = Picture("levelImage", play);
        menu.nameLevelPanel = UI("levelNamePanel", play).GetComponent<RectTransform>();
        menu.levelNameTxt = Label("levelName", menu.nameLevelPanel);
        menu.bestScorePanel = UI("bestScorePanel", play).GetComponent<RectTransform>();
        menu.levelBestScore = Label("bestScore", menu.bestScorePanel);
        menu.lockedLevelPanel = UI("lockedPanel", play);
        Label("label", menu.lockedLevelPanel.transform, "Locked");
        menu.buyLevelButton = UI("buyLevelButton", play, typeof(Button));
        menu.levelPriceTxt = Label("price", menu.buyLevelButton.transform);
        menu.normalModeLevelButton = UI("normalModeButton", play);
        Label("label", menu.normalModeLevelButton.transform, "Play");
        menu.freeModeLevelButton = UI("freeModeButton", play);
        Label("label", menu.freeModeLevelButton.transform, "Free mode");
        menu.leftSideLevelButton = UI("levelLeftButton", play);
        Label("label", menu.leftSideLevelButton.transform, "<");
        menu.rightSideLevelButton = UI("levelRightButton", play);
        Label("label", menu.rightSideLevelButton.transform, ">");
        // No field refers to this button; it is reached by path, as in "playPanel/tutorialButton".
        Label("label", UI("tutorialButton", play).transform, "Training");

        // skills
        var skills = menu.menuPanels[1].transform;
        for (int i = 0; i < 4; i++)
        {
            // Cells are named "trick1" to "trick4"; their children repeat the names "icon" and
            // "buyButton", so commands address them by path, as in "trick2/buyButton".
            menu.skillImageBack[i] = Picture("trick" + (i + 1), skills);
            menu.skillImage[i] = Picture("icon", menu.skillImageBack[i].transform);
            menu.skillButton[i] = UI("buyButton", menu.skillImageBack[i].transform, typeof(Button));
            menu.skillButtonPriceTxt[i] = Label("price", menu.skillButton[i].transform);
        }
        menu.powerJumpUpgradeBut = UI("jumpPowerButton", skills, typeof(Button)).GetComponent<Button>();
        menu.powerJumpPriceTxt = Label("price", menu.powerJumpUpgradeBut.transform);
        menu.flipSpeedUpgradeBut = UI("flipSpeedButton", skills, typeof(Button)).GetComponent<Button>();
        menu.flipSpeedPriceTxt = Label("price", menu.flipSpeedUpgradeBut.transform);
        for (int i = 0; i < 7; i++)
        {
            menu.powerJumpCell[i] = Picture("jumpPowerCell" + i, skills);
            menu.flipSpeedCell[i] = Picture("flipSpeedCell" + i, skills);
        }
        // Only the first cell of each upgrade row gets this colour; the others keep the default.
        menu.powerJumpCell[0].color = menu.flipSpeedCell[0].color = new Color(1, 0.8f, 0.2f);

        // shop
        var shop = menu.menuPanels[2].transform;
        menu.heroShop = heroShop;
        menu.bodyShopHero = Go("body", heroShop.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        menu.topClothShopHero = Go("top", heroShop.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        menu.bottomClothShopHero = Go("bottom", heroShop.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        menu.footClothShopHero = Go("foot", heroShop.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        menu.bodyMeshes = new[] { "bodySmallTopBigBottom", "bodyBigTopBigBottom", "bodyBigTopSmallBottom", "bodySmallTopSmallBottom" }.Select(Art<Mesh>).ToArray();
        var rotater = UI("heroRotateArea", shop, typeof(heroRotaterInShop)).GetComponent<heroRotaterInShop>();
        rotater.heroTransform = heroShop.transform;
        rotater.speed = 0.5f;
        string[] kinds = { "top", "bottom", "foot" };
        // i / 2 picks the kind and even i the left button, so i = 3 gives "bottomPageRight".
        for (int i = 0; i < 6; i++) menu.shopSwapSideButs[i] = UI(kinds[i / 2] + (i % 2 == 0 ? "PageLeft" : "PageRight"), shop);
        menu.selectedClothColor = new Color(0.2f, 0.7f, 0.3f);
        menu.purchasedClothColor = new Color(0.2f, 0.4f, 0.8f);
        menu.selectClothColor = new Color(0.9f, 0.6f, 0.1f);
        for (int i = 0; i < 9; i++)
        {
            // Three slots per kind: i = 4 gives kind "bottom" and the slot name "bottom1".
            var slot = UI(kinds[i / 3] + i % 3, shop).transform;
            menu.shopClothImages[i] = Picture("cloth", slot);
            menu.shopButLoupes[i] = UI("tryOn", slot);
            menu.shopClothBuyButImages[i] = Picture("buyButton", slot, typeof(Button));
            menu.shopClothBuyButTxt[i] = Label("label", menu.shopClothBuyButImages[i].transform);
            Picture("coinIcon", menu.shopClothBuyButImages[i].transform);
        }

        // achievements: maxima in the progress texts, rewards in the price texts
        string[] achievements = { "beginner", "amateur", "experienced", "loverOfThrill", "madness", "iFallbutIRise", "pocketMoney", "prosperous", "forARainyDay", "perfection", "outsideTheLawsOfPhysics", "hereSoHigh" };
        int[] maxima = { 10, 50, 200, 20, 10, 30, 500, 2000, 5000, 5, 14, 10 };
        int[] rewards = { 50, 150, 400, 300, 500, 100, 100, 250, 500, 400, 500, 300 };
        // The badge hangs on the achievements button, at index 3.
        var badge = UI("badge", menu.menuChangeButtons[3].transform).transform;
        menu.achNotificTxt = Label("count", badge);
        var achievementScroll = UI("achievementScroll", menu.menuPanels[3]);
        for (int j = 0; j < 12; j++)
        {
            var cell = Picture(achievements[j], achievementScroll.transform).transform;
            Label("name", cell, achievements[j]);
            menu.achProgressBarImg[j] = Picture("bar", cell);
            menu.achProgressBarTxt[j] = Label("progress", cell, maxima[j].ToString());
            menu.achRewardBut[j] = UI("rewardButton", cell, typeof(Button)).GetComponent<Button>();
            menu.achRewardButTxt[j] = Label("label", menu.achRewardBut[j].transform, "Reward");
            menu.achRewardButPriceTxt[j] = Label("coins", menu.achRewardBut[j].transform, rewards[j].ToString());
        }

        // leaderboard
        var leaderboard = menu.menuPanels[4].transform;
        menu.authFailedPanel = UI("authFailed", leaderboard);
        Label("label", menu.authFailedPanel.transform, "Not signed in to Google Play");
        menu.pivotLeaderboardPanel = UI("pivot", leaderboard);
        Label("label", UI("googlePlayButton", leaderboard).transform, "Google Play");
        var content = UI("content", menu.pivotLeaderboardPanel.transform).transform;
        // One template line; its rank, name and score labels start empty.
        menu.defaultLeaderLine = UI("leaderboardLinePanel0", content);
        Label("rank", menu.defaultLeaderLine.transform);
        Label("name", menu.defaultLeaderLine.transform);
        Label("score", menu.defaultLeaderLine.transform);
        var own = UI("localUser", menu.pivotLeaderboardPanel.transform).transform;
        menu.localUserLedRankText = Label("rank", own, "-");
        menu.localUserLedNameText = Label("name", own, "-");
        menu.localUserLedScoreText = Label("score", own, "0");
        menu.leaderboardLinesColor = new[] { new Color(1, 0.84f, 0), new Color(0.75f, 0.75f, 0.75f), new Color(0.8f, 0.5f, 0.2f) };

        // statistics
        var stats = UI("stats", menu.menuPanels[5]).transform;
        string[] statistics = { "totalScore", "jumps", "doubleFlips", "tripleFlips", "falls", "completedMatches", "coinsReceived", "maximumHeight", "timeInGame" };
        // The nine labels start empty, so Show omits them until they are filled.
        for (int i = 0; i < 9; i++) menu.statsTexts[i] = Label(statistics[i], stats);

        // settings
        var settings = UI("settingsScroll", menu.menuPanels[6]).transform;
        // Creates a picture under the settings scroll and returns its transform.
        Transform Setting(string name) => Picture(name, settings).transform;
        menu.audioMusicButImg = Setting("musicButton").GetComponent<Image>();
        menu.audioMusicButText = Label("label", menu.audioMusicButImg.transform);
        menu.audioEffectsButImg = Setting("effectsButton").GetComponent<Image>();
        menu.audioEffectsButText = Label("label", menu.audioEffectsButImg.transform);
        menu.graphicTextureBut = Label("label", Setting("textureButton"));
        menu.graphicFogBut = Label("label", Setting("fogButton"));
        menu.screenResolutionSettingsButText = Label("label", Setting("resolutionButton"));
        // Both fields hold the same label.
        menu.graphicScreenBut = menu.screenResolutionSettingsButText;
        menu.controlCameraRotateButImg = Setting("cameraInvertButton").GetComponent<Image>();
        menu.controlCameraRotateBut = Label("label", menu.controlCameraRotateButImg.transform);
        menu.cameraSpeedSliderValue = UI("cameraSpeedSlider", settings, typeof(Slider)).GetComponent<Slider>();
        menu.cameraSpeedValueText = Label("value", menu.cameraSpeedSliderValue.transform);
        menu.cameraSpeedSliderValue.value = 1;
        // The "slide" command sets the value and fires this event, which reaches
        // changeCameraSpeed.
        menu.cameraSpeedSliderValue.onValueChanged.AddListener(menu.changeCameraSpeed);

        menu.gameLogo = Label("gameLogo", canvas, "LOGO");
        menu.logoTimerMax = 1.5f;
        menu.slowTransition = Picture("slowTransition", canvas);
        // The loading panel starts hidden, and its bar starts empty.
        menu.loadingBar = Picture("loadingBar", Off(UI("loadingPanel", canvas)).transform);
        menu.loadingBar.fillAmount = 0;

        // The device optimizer gets the objects built above: shop hero, background, stats,
        // achievement scroll, leaderboard panel and settings scroll.
        device.heroShopTransform = heroShop.transform;
        device.backgroundImage = background.transform;
        device.statsPivot = stats.GetComponent<RectTransform>();
        device.achievementScrollView = achievementScroll.GetComponent<RectTransform>();
        device.leaderboardPanel = menu.menuPanels[4];
        device.settingsScrollRect = settings.GetComponent<RectTransform>();
    }
}
