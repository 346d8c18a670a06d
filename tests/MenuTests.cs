/*
 * Exercises the menu, garage, shop, ad, reward, sound, camera and input scripts through the Scene
 * base class. Each test builds the objects a script needs and sets PlayerPrefs. It then lets
 * frames or seconds pass and checks prefs, active flags, scales, log lines and values the stubs
 * record, such as Application.loadedLevelName. Many expected values are formatted or derived by
 * the scripts, so the comments below trace where those numbers come from.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void StartupRoutesToTutorialThenMenu()
    {
        TutorialChecker c = Add<TutorialChecker>();
        c.tutorialLevelname = "Tutorial";
        c.menuLevelname = "Menu";
        // With no ShowedTutorial key, the checker's first start sends the game to the tutorial
        // level.
        Frames(1);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        PlayerPrefs.SetInt("ShowedTutorial", 1);
        // Start is called again by hand after the flag is set, so the same checker now routes to
        // the menu level.
        c.Start();
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialStepsShowControlsOnceAndFinishRecordsIt()
    {
        Sounds();
        Analytics();
        Frames(1);
        Tutorial t = Add<Tutorial>();
        t.graphicRaycaster = Add<GraphicRaycaster>();
        t.TutorialIntro = Obj();
        t.TutorialPanel = Obj();
        // The panel starts inactive, so the assertion after the next frame shows that the tutorial
        // turned it on.
        t.TutorialPanel.SetActive(false);
        // Ten parts, each with a CanvasGroup and a tween, fill the ten UI slots assigned below.
        GameObject[] parts = new GameObject[10];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = Obj("Part" + i);
            Add<CanvasGroup>(parts[i]);
            Add<DG.Tweening.DOTweenAnimation>(parts[i]);
        }
        t.ControlSticks = parts[0]; t.EnterVehicleButton = parts[1]; t.ShootButtonRight = parts[2];
        t.ShootButtonLeft = parts[3]; t.MiniMap = parts[4]; t.BulletIndicators = parts[5];
        t.WeaponBorders = parts[6]; t.TopRightMenu = parts[7]; t.DrivingPanel = parts[8]; t.Garage = parts[9];
        t.OriginalShootbuttonScale = Vector3.one;
        Frames(1);
        // After the first frame the panel is shown, and the minimap is shrunk to zero scale until
        // its step comes.
        Assert.True(t.TutorialPanel.activeSelf);
        Assert.Equal(Vector3.zero, t.MiniMap.transform.localScale);

        t.StartTutorial();
        // StartTutorial brings the control sticks back to full scale.
        Assert.Equal(Vector3.one, t.ControlSticks.transform.localScale);
        t.StepThreeMiniMap();
        // Step three stops the tween on the sticks and plays the one on the minimap, so only the
        // current step's part is animated.
        Assert.False(parts[0].GetComponent<DG.Tweening.DOTweenAnimation>().isPlaying);
        Assert.True(parts[4].GetComponent<DG.Tweening.DOTweenAnimation>().isPlaying);
        t.StepEightFinish();
        // Finishing stores ShowedTutorial as 1, the flag TutorialChecker reads in the first test,
        // turns off the raycaster and hides the driving panel.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowedTutorial"));
        Assert.False(t.graphicRaycaster.enabled);
        Assert.Equal(Vector3.zero, t.DrivingPanel.transform.localScale);
    }

    [Fact]
    public void GarageSpendingRefusesOverspendAndShowsGoldPopup()
    {
        PlayerPrefs.SetInt("PlayerMoney", 500);
        Text label = Label();
        GarageManager g = Wired<GarageManager>(m =>
        {
            m.playerMoneyText = new[] { label };
            m.playerGoldText = new Text[0];
            m.goldPopup = Obj("GoldPopup");
            m.goldPopup.SetActive(false);
        });
        Frames(1);
        // The 500 is shown padded to seven digits.
        Assert.Equal("0000500", label.text);
        // 600 is more than the 500 held, so nothing is spent; spending exactly all 500 then
        // succeeds and leaves 0.
        Assert.False(g.SpendMoney(600));
        Assert.True(g.SpendMoney(500));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney"));
        // No gold has been set, so spending even 1 fails and opens the gold popup.
        Assert.False(g.SpendGold(1));
        Assert.True(g.goldPopup.activeSelf);
        // By 1.7 seconds after the refused spend, NoAdsOnce has been set true.
        Seconds(1.7f);
        Assert.True(PlayerPrefsHelper.GetBool("NoAdsOnce"));
    }

    [Fact]
    public void GaragePlayerPanelBuysOutfitsAndUpgradesStats()
    {
        Sounds();
        Analytics();
        PlayerPrefs.SetInt("PlayerMoney", 300);
        PlayerPrefs.SetInt("playerStatPoints", 3);
        Text label = Label();
        Wired<GarageManager>(m => { m.playerMoneyText = new[] { label }; m.playerGoldText = new Text[0]; m.goldPopup = Obj(); });
        // These buttons are created by name and not wired, so the asserts below can only reach
        // them through GameObject.Find.
        Obj("ButtonPurchaseClothes");
        Obj("ButtonPurchaseClothesGold");
        Obj("ButtonPurchasePlayerUpgrades");
        GaragePlayerPanel p = Wired<GaragePlayerPanel>(x =>
        {
            x.playerParent = Obj();
            x.playerCanvas = Obj();
            x.playerClothes = new Texture[] { new Texture(), new Texture() };
            x.ownedClothes = new bool[2];
            x.clothesButtons = new[] { Obj(), Obj() };
            // Made a child of the second clothes button, so GetChild(0) in the assertion below
            // finds this marker.
            Obj("PurchasedClothes", x.clothesButtons[1]);
            x.clothesNames = new[] { "Basic", "Suit" };
            // The Suit's x price of 300 matches the 300 PlayerMoney set above, which the purchase
            // below uses up exactly.
            x.clothesPrices = new[] { Vector2.zero, new Vector2(300, 5) };
            x.clothesText = Label();
            x.statPointsText = Label();
            x.expGUI = Bar();
            x.playerLevelText = Label();
            x.playerStatBar = new[] { Bar(), Bar(), Bar(), Bar() };
            x.playerStatIncreaseBar = new[] { Bar(), Bar(), Bar(), Bar() };
        });
        Frames(1);
        // The bars are zeroed after the first frame, so the fill amounts asserted later come only
        // from the raises.
        for (int i = 0; i < 4; i++) { p.playerStatBar[i].fillAmount = 0; }
        // Selecting the unowned Suit shows the money purchase button.
        p.OnSelect(1);
        Assert.True(GameObject.Find("ButtonPurchaseClothes").activeSelf);
        // Buying it saves ownedClothes1, takes all 300 money and shows the purchased marker on
        // that button.
        p.SetPurchasedClothes(true);
        Assert.True(PlayerPrefsHelper.GetBool("ownedClothes1"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.True(p.clothesButtons[1].transform.GetChild(0).gameObject.activeSelf);

        p.playerStatIncreaseBar[0].fillAmount = 0;
        // One raise of stat 0 stores 250 as playerHealthUpgrade and uses one of the 3 stat points.
        p.IncreaseStat(0);
        Assert.Equal(250, PlayerPrefs.GetInt("playerHealthUpgrade"));
        Assert.Equal(2, PlayerPrefs.GetInt("playerStatPoints"));
        Assert.True(GameObject.Find("ButtonPurchasePlayerUpgrades").activeSelf);
        // The bar is only updated after a wait; 1.2 seconds later it reads 0.1, so one raise is
        // worth a tenth of the bar.
        Seconds(1.2f);
        Assert.Equal(0.1f, p.playerStatBar[0].fillAmount, 3);

        // Closing the panel mid-wait stops the commit; raises after reopening still commit.
        p.IncreaseStat(1);
        p.gameObject.SetActive(false);
        p.gameObject.SetActive(true);
        p.IncreaseStat(1);
        Seconds(1.2f);
        // The expected 0.2 is twice the 0.1 of one raise, so the raise made before the panel was
        // closed still counts once the bar is committed.
        Assert.Equal(0.2f, p.playerStatBar[1].fillAmount, 3);
    }

    [Fact]
    public void GarageTabsMusicAndCustomizationHoldOneInstance()
    {
        GarageTab tabs = Add<GarageTab>();
        tabs.tabs = new[] { Obj(), Obj() };
        tabs.tabButtons = new[] { Bar(), Bar() };
        tabs.selectedColor = Color.red;
        // Switching to tab 1 hides tab 0 and gives button 1 the selected colour.
        tabs.SetTab(1);
        Assert.False(tabs.tabs[0].activeSelf);
        Assert.Equal(Color.red, tabs.tabButtons[1].color);

        GameObject music = Obj("Music");
        AudioSource source = Add<AudioSource>(music);
        Add<GarageMusic>(music).clip = new AudioClip { length = 100 };
        Add<CarCustomization>();
        // Only the gameObject is kept, because this second CarCustomization is expected to destroy
        // itself so that a single instance remains.
        GameObject second = Add<CarCustomization>().gameObject;
        Frames(2);
        // The clip is 100 long, so the music's play position must lie within it.
        Assert.True(source.isPlaying && source.time <= 100);
        // A held reference never turns null by itself, so this comparison is true only through the
        // overloaded equality that treats a destroyed object as null; this is why Assert.Null is
        // not used.
        Assert.True(second == null);
    }

    [Fact]
    public void ShopPurchasesStayUnpaidUntilTheStoreCompletes()
    {
        Sounds();
        Analytics();
        Text gold = Label();
        ShopManager shop = Wired<ShopManager>(s =>
        {
            s.moneyText = new Text[0];
            s.goldText = new[] { gold };
            s.noAdsPrePurchase = new[] { Obj("NoAdsButton") };
            s.noAdsPostPurchase = Obj("NoAdsBought");
        });
        Frames(1);
        // Buying only starts the store purchase, and gold stays 0 until the store reports this
        // product as bought.
        shop.BuyGoldBars_1();
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        // Completing this product pays 100 gold, disables ads and hides the no-ads button.
        RaisePurchase("d41_californiastraight2compton2_pack2");
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("DisableAds"));
        Assert.False(shop.noAdsPrePurchase[0].activeSelf);
        // FreeGold adds 5 more, so the label shows 105 padded to seven digits.
        shop.FreeGold();
        Assert.Equal("0000105", gold.text);
    }

    [Fact]
    public void ShopOpensBehindLoadingScreenAndClosesResumingTime()
    {
        Add<AdsMaster>();
        Analytics();
        GameObject g = Obj("Shop");
        ShopGameplay shop = Add<ShopGameplay>(g);
        RectTransform rect = Add<RectTransform>();
        rect.anchoredPosition = new Vector2(40, 3);
        Add<ResetScrollRect>(g).scrollRect = rect;
        shop.loadingScreen = Obj();
        shop.blackScreen = Obj();
        shop.shopPanel = Obj();
        shop.shopScrollRect = Obj();
        // Opening the shop pauses time and shows the loading screen first.
        shop.ShowShop();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(shop.loadingScreen.activeSelf);
        // After 3.1 seconds the black screen is gone, and the scroll position set to x 40 above
        // has been reset to 0.
        Seconds(3.1f);
        Assert.False(shop.blackScreen.activeSelf);
        Assert.Equal(0f, rect.anchoredPosition.x);
        // Closing restores timeScale 1 within 1.6 seconds and shows the banner again.
        shop.CloseShop();
        Seconds(1.6f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(HeyzapHandler.Instance.bannerShown);
    }

    [Fact]
    public void BannerNotLoadedIsRetriedEvery30SecondsAndAdsWaitForTheirCooldown()
    {
        Analytics();
        AdsMaster ads = Add<AdsMaster>();
        Frames(1);
        PlayerPrefs.SetInt("DisableAds", 1);
        // With ads disabled the banner is not shown, but the 30-second retry still runs and logs
        // once.
        ads.ShowBanner();
        Seconds(30);
        Assert.Single(log, "Updating banner");
        Assert.DoesNotContain("Banner shown", log);
        // Once ads are allowed, the next 30-second retry shows the banner.
        PlayerPrefs.SetInt("DisableAds", 0);
        Seconds(30);
        Assert.Contains("Banner shown", log);
        // The count stays at two after 60 more seconds, so retries stop once the banner has been
        // shown.
        Seconds(60);
        Assert.Equal(2, log.Count(l => l == "Updating banner"));

        int before = AdsHandler.Instance.adsLoaded;
        // This first click loads no ad because the cooldown has not passed; after 181 more seconds
        // the next click loads exactly one.
        ads.ClickShowAd();
        Assert.Equal(before, AdsHandler.Instance.adsLoaded);
        Seconds(181);
        ads.ClickShowAd();
        Assert.Equal(before + 1, AdsHandler.Instance.adsLoaded);
    }

    [Fact]
    public void DailyRewardOffersOnSecondBoot()
    {
        Analytics();
        // With BootCount 1 and no last reward date, the panel opens within 1.6 seconds.
        PlayerPrefs.SetInt("BootCount", 1);
        GameObject panel = Obj("RewardPanel");
        panel.SetActive(false);
        DailyRewardVideo d = Wired<DailyRewardVideo>(x => { x.RewardPanel = panel; x.graphicRaycaster = Add<GraphicRaycaster>(); });
        Seconds(1.6f);
        Assert.True(panel.activeSelf);
        // Accepting the reward pays 25 gold.
        d.OnYes();
        Assert.Equal(25, PlayerPrefs.GetInt("PlayerGold"));
    }

    [Fact]
    public void DailyRewardIsNotOfferedTwiceADay()
    {
        PlayerPrefs.SetInt("BootCount", 5);
        // The last reward date is today, so the script destroys the panel instead of offering it;
        // the == null check below works as described above.
        PlayerPrefs.SetInt("LastRewardYear", System.DateTime.Today.Year);
        PlayerPrefs.SetInt("LastRewardMonth", System.DateTime.Today.Month);
        PlayerPrefs.SetInt("LastRewardDay", System.DateTime.Today.Day);
        GameObject sameDay = Obj("RewardPanel");
        Wired<DailyRewardVideo>(x => x.RewardPanel = sameDay);
        Frames(1);
        Assert.True(sameDay == null);
    }

    [Fact]
    public void ButtonsAdsAndPromptsRefillOrClose()
    {
        Sounds();
        Analytics();
        Add<AdsMaster>();
        Frames(1);
        AmmoRefillPrompt prompt = Add<AmmoRefillPrompt>();
        // Ammo of 0 with a max of 12 is refilled to the max, and armour is set from the 250
        // upgrade.
        PlayerPrefs.SetInt("playerAmmo1", 0);
        PlayerPrefs.SetInt("playerAmmoMax1", 12);
        PlayerPrefs.SetInt("playerArmourUpgrade", 250);
        prompt.RefillAmmoByVideoReward();
        Assert.Equal(12, PlayerPrefs.GetInt("playerAmmo1"));
        Assert.Equal(250f, PlayerPrefs.GetFloat("playerArmour"));
        // The prompt closes by scaling to zero rather than by deactivating.
        Assert.Equal(Vector3.zero, prompt.transform.localScale);

        AllPackagesFound all = Add<AllPackagesFound>();
        all.ContinueClick();
        Assert.False(all.gameObject.activeSelf);

        BannerAds banner = Add<BannerAds>();
        Frames(1);
        Assert.True(HeyzapHandler.Instance.bannerShown);
        // The banner follows the BannerAds object: it is shown after the object's first frame and
        // hidden when the object is disabled.
        banner.gameObject.SetActive(false);
        Assert.False(HeyzapHandler.Instance.bannerShown);

        AdsAgent agent = Add<AdsAgent>();
        agent.loadingScreen = Obj();
        agent.blackScreen = Obj();
        // Showing an ad pauses time, and 3.1 seconds later time is running again.
        agent.ShowAd();
        Assert.Equal(0f, Time.timeScale);
        Seconds(3.1f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SocialRewardsPayOnceAndRatingClosesPanel()
    {
        Sounds();
        FacebookLikeButton fb = Wired<FacebookLikeButton>(x =>
        {
            x.FBButton = Obj(); x.InstaButton = Obj(); x.FBBackground = Obj(); x.InstaBackground = Obj(); x.WhatsAppRewardText = Obj();
        });
        // A like and two WhatsApp shares together add up to 500 PlayerMoney, and the like hides
        // the Facebook button.
        fb.ClickFB();
        fb.ShareWhatsApp();
        fb.ShareWhatsApp();
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.False(fb.FBButton.activeSelf);
        // Sharing opens a URL that carries a name= parameter, which the stub Application records.
        fb.ClickShare();
        Assert.Contains("name=", Application.lastOpenedURL);

        Frames(1);
        RateGame rate = Add<RateGame>();
        // Rating stores AlreadyRated and hides the rating panel.
        rate.RateThisGame();
        Assert.True(PlayerPrefsHelper.GetBool("AlreadyRated"));
        Assert.False(rate.gameObject.activeSelf);
    }

    [Fact]
    public void AnalyticsPrintsEachEvent()
    {
        AnalyticsHandler a = Analytics();
        Frames(1);
        // Each event is printed as category / action.
        a.LogEvent("Shop", "Open");
        Assert.Contains("Analytics: Shop / Open", log);
    }

    [Fact]
    public void SoundsPlayAndAnExplodingCarSoundsUntilItsClipEnds()
    {
        SoundManager s = Sounds();
        s.BoughtSound = new AudioClip();
        Frames(1);
        s.PlayBoughtSound();
        // The sound manager plays through its own AudioSource, and the stub records each clip in
        // played.
        Assert.Same(s.BoughtSound, s.GetComponent<AudioSource>().played[0]);

        GameObject car = Obj("Car");
        car.transform.position = new Vector3(4, 0, 2);
        CarHealth health = Add<CarHealth>(car);
        health.parent = health;
        // 1000 damage destroys the car, which spawns a CarExplosionSound object at the car's
        // position playing the manager's CarExplosion clip; 1.1 seconds later that object is gone.
        health.Damage(1000, Vector3.zero, false, Vector3.zero);
        GameObject sound = GameObject.Find("CarExplosionSound");
        Assert.Equal(car.transform.position, sound.transform.position);
        Assert.Same(s.CarExplosion, sound.GetComponent<AudioSource>().played[0]);
        Seconds(1.1f);
        Assert.True(sound == null);
    }

    [Fact]
    public void FadeOutThenFadeInLoadsTheLevel()
    {
        FadeManager fade = Fade(false);
        Frames(1);
        // Two seconds after the first frame, the opening fade has hidden the black screen.
        Seconds(2);
        Assert.False(fade.BlackScreen.activeSelf);
        // One second after FadeIn starts, the City level has been loaded.
        fade.StartCoroutine(fade.FadeIn("City", 0));
        Seconds(1);
        Assert.Equal("City", Application.loadedLevelName);
        Add<SceneManager>();
        Frames(1);
        Assert.NotNull(SceneManager.instance);

        // The first fade-out cleared NoAdsOnce, so the next scene's would show an ad, but there
        // is no ads manager: the black screen still fades away.
        FadeManager next = Fade(false);
        Seconds(2);
        Assert.False(next.BlackScreen.activeSelf);
    }

    [Fact]
    public void ScreenAndCameraScriptsSetTheirValues()
    {
        GameObject cam = Obj("Cam");
        // The camera stays inactive until every script is added and set, so activation comes after
        // all fields have their final values.
        cam.SetActive(false);
        Camera camera = Add<Camera>(cam);
        // 4:3 on the default 1280 by 720 screen gives a viewport width of 1.333 divided by 1.778,
        // which is 0.75.
        Add<CameraAspect>(cam).aspectRatio = new Vector2(4, 3);
        RawImage raw = Add<RawImage>();
        Add<CreateBackgroundRenderTexture>(cam).RenderTexCanvasImage = raw;
        SetCameraLayerDistance layers = Add<SetCameraLayerDistance>(cam);
        // ignoreLayers works as a bitmask: bit 0 gives layer 0 a cull distance of 0, which in
        // Unity means the far clip plane, while layer 1 gets the 50.
        layers.ignoreLayers = 1;
        layers.renderDistance = 50;
        cam.SetActive(true);
        Frames(1);
        Assert.Equal(0.75f, camera.rect.width, 3);
        Assert.Same(camera.targetTexture, raw.texture);
        Assert.Equal(0f, camera.layerCullDistances[0]);
        Assert.Equal(50f, camera.layerCullDistances[1]);

        GameObject target = Obj("Target");
        target.transform.position = new Vector3(1, 2, 3);
        Add<FollowPosition>().target = target.transform;
        GetCenter center = Add<GetCenter>();
        Add<MeshRenderer>(target);
        center.referenceCenter = target;
        AnimateRawImage anim = Add<AnimateRawImage>(raw.gameObject);
        anim.animateNow = true;
        GameObject animated = Obj();
        // The object starts inactive so the animator is set up on activation; it then stays
        // disabled until OnBecameVisible.
        animated.SetActive(false);
        Animator animator = Add<Animator>(animated);
        AnimActivation activation = Add<AnimActivation>(animated);
        animated.SetActive(true);
        FPSDisplay fps = Add<FPSDisplay>();
        Frames(2);
        Assert.Equal(target.transform.position, center.transform.position);
        // With animateNow set, the raw image's uvRect has moved off 0 after two frames.
        Assert.True(raw.uvRect.x > 0);
        Assert.False(animator.enabled);
        animated.SendMessage("OnBecameVisible", null);
        Assert.True(animator.enabled);
        // FPSDisplay draws a label containing fps.
        Assert.Contains("fps", GUI.lastLabel);

        Screen.height = 1080;
        Screen.width = 1920;
        camera.rect = new Rect(0, 0, 1, 1);
        // The 1920 by 1080 screen is brought down to a height of 720.
        Wired<ForceResolution>(f => f.cam = camera);
        Assert.Equal(720, Screen.height);
    }

    [Fact]
    public void TouchButtonsFeedCrossPlatformInput()
    {
        GameObject g = Obj("Controls");
        Add<ButtonHandler>(g);
        Add<UnitySampleAssets.CrossPlatformInput.SimpleTouchControls>(g);
        PointerListener pointer = Add<PointerListener>(g);
        pointer.buttonName = "Jump";
        UIInputButton ui = Add<UIInputButton>();
        ui.buttonName = "Fire1";
        Frames(1);
        // Sprint is held as soon as the controls start, with no press.
        Assert.True(CrossPlatformInputManager.GetButton("Sprint"));
        pointer.OnPointerDown(null);
        Assert.True(CrossPlatformInputManager.GetButton("Jump"));
        pointer.OnPointerUp(null);
        Assert.False(CrossPlatformInputManager.GetButton("Jump"));
        ui.ButtonEvent(true);
        Assert.True(CrossPlatformInputManager.GetButton("Fire1"));

        Hud hud = Add<Hud>();
        hud.menuItems.Add(Obj());
        hud.menuItems.Add(Obj());
        TransparentButtonCheck check = Add<TransparentButtonCheck>();
        check.hud = hud;
        Image image = Add<Image>(check.gameObject);
        image.color = Color.clear;
        // A fully transparent image ignores the selection and leaves item 0; a visible one moves
        // the hud to item 1.
        check.CheckTransparency(1);
        Assert.Equal(0, hud.currentItem);
        image.color = Color.red;
        check.CheckTransparency(1);
        Assert.Equal(1, hud.currentItem);
    }

    [Fact]
    public void AgentWalksToTarget()
    {
        GameObject target = Obj();
        target.transform.position = new Vector3(3, 0, 4);
        GameObject agent = Obj();
        NavMeshAgent nav = Add<NavMeshAgent>(agent);
        Add<SampleAgentScript>(agent).target = target.transform;
        Frames(1);
        // After one frame, the agent's destination is the target's position.
        Assert.Equal(target.transform.position, nav.destination);
    }
}
