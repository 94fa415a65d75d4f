// The host's scene set-up: what the Unity scene held, built in code in its plainest form. The
// managers, ScreenManager with the five screens (SplashScreen active), PopUpManager with every
// dialog the code opens, each with one of the project's AbstractAnim classes, and the arrays and
// templates that the scripts index. Everything else a script looks up is added blank by the engine
// stand-in when it is first asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Fade speed given to the FadeInOutAnim of every screen and dialog.
    /// </summary>
    const float FadeSpeed = 4f;

    /// <summary>
    /// Maps each popup type to the component added for it. The enum name also names the dialog's
    /// object, which the Build helpers look up with FindChild; some types get a class of another
    /// name, such as BuyInGameDialogue with TopUpDialog.
    /// </summary>
    public static readonly Dictionary<PopUpType, Type> Dialogs = new Dictionary<PopUpType, Type>
    {
        { PopUpType.AvatarDialog, typeof(AvatarDialog) },
        { PopUpType.BackOptionsDialog, typeof(BackOptionsDialog) },
        { PopUpType.ChatDialog, typeof(ChatDialog) },
        { PopUpType.GameInfoDialog, typeof(GameInfoDialog) },
        { PopUpType.HelpDialog, typeof(HelpDialog) },
        { PopUpType.ProfileDialog, typeof(ProfileDialog) },
        { PopUpType.QuitMenuDialog, typeof(QuitMenuDialog) },
        { PopUpType.QuitTableDialog, typeof(QuitTableDialog) },
        { PopUpType.RoomSettings_OptionsDialog, typeof(RoomSettings_OptionsDialog) },
        { PopUpType.SideShowDialog, typeof(SideShowDialog) },
        { PopUpType.SomethingWentWrongDialog, typeof(SomethingWentWrongDialog) },
        { PopUpType.BuyInGameDialogue, typeof(TopUpDialog) },
        { PopUpType.GameplaySettings_OptionsDialog, typeof(GameplaySettings_OptionsDialog) },
        { PopUpType.DealerAvatarDialog, typeof(DealerAvatarDialog) },
        { PopUpType.WrongFormatDialog, typeof(WrongFormatDialogBox) },
        { PopUpType.MultipleLogin, typeof(MultipleLoginDialog) },
        { PopUpType.TopUpMsgDialogue, typeof(TopupMsgDialogue) },
        { PopUpType.TipToDealer, typeof(TipToDealer) },
        { PopUpType.InGameTopUpDialog, typeof(InGameTopUpDialog) },
        { PopUpType.ResetPasswordDialog, typeof(ResetPasswordDialog) },
        { PopUpType.AntiBankingBuyUpDialog, typeof(AntiBankingBuyUpDialog) },
        { PopUpType.MultiPleTableDialog, typeof(MultipleTableDialogue) },
        { PopUpType.RedeemDialog, typeof(RedeemDialog) },
        { PopUpType.LoginDialog, typeof(LoginDialogue) },
        { PopUpType.IAPDialog, typeof(IAPDialog) },
        { PopUpType.DailyBonusDialog, typeof(DailyBonusDialog) },
        { PopUpType.RateUsDialog, typeof(RateUsDialog) },
        { PopUpType.LobbySettingDialog, typeof(LobbySettingDialog) },
        { PopUpType.IAPInGamePlay, typeof(IAPInGamePlay) },
        { PopUpType.PlayerWinLoseDialog, typeof(PlayerWinLoseDialog) },
        { PopUpType.NOInternetSplashScreenDialog, typeof(NoInternetSplashScreenDialog) },
        { PopUpType.InsufficientCoinsDialog, typeof(InsufficientCoinsDialogue) },
    };

    /// <summary>
    /// The five screens, each on an object named after its enum value.
    /// </summary>
    static readonly Dictionary<ScreenEnum, Type> Screens = new Dictionary<ScreenEnum, Type>
    {
        { ScreenEnum.SplashScreen, typeof(SplashScreen) },
        { ScreenEnum.LoginScreen, typeof(LoginScreen) },
        { ScreenEnum.RoomScreen, typeof(RoomScreen) },
        { ScreenEnum.TableScreen, typeof(TableScreen) },
        { ScreenEnum.GamePlayScreen, typeof(GamePlayScreen) },
    };

    /// <summary>Builds the scene and wakes it; the game then starts on the next frames.</summary>
    public static GameObject Build(string server)
    {
        // CurrentOverlayedPopUps is static and read by the host's printing and click routing, so
        // it is emptied before the scene is built.
        PopUpManager.CurrentOverlayedPopUps.Clear();
        // The node link is the given host with port 3001 and a trailing slash.
        GCMConstant._NodeLink = "http://" + server + ":3001/";

        GameObject root = new GameObject("UI Root");
        // The root stays inactive while components and fields are set up, so, as in Unity, Awake
        // and OnEnable wait until root.SetActive(true) at the end, when every field is already
        // filled.
        root.SetActive(false);

        GameConfig config = Add<GameConfig>(root, "GameConfig");
        config.isLocal = true;
        config.localServer = server;
        // Each manager gets its own child object named after its class, such as "API" or "PNS".
        foreach (Type manager in new[] { typeof(API), typeof(EventProcessor), typeof(DisconnectionProcess), typeof(AdManager),
            typeof(AdandIAPManager), typeof(AnalyticsManager), typeof(FaceBookAPI), typeof(PNS), typeof(MinimizationProcess),
            typeof(DailyBonusTimer) })
        {
            Child(root, manager.Name).AddComponent(manager);
        }
        BuildAudio(root);
        BuildCards(root);

        PopUpManager popUps = Add<PopUpManager>(root, "PopUps");
        List<PopUpManager.PopUpData> popUpList = new List<PopUpManager.PopUpData>();
        foreach (KeyValuePair<PopUpType, Type> dialog in Dialogs)
        {
            GameObject go = Child(popUps.gameObject, dialog.Key.ToString());
            // Each dialog starts inactive and its component is added while it is inactive, so it
            // wakes only when it is opened.
            go.SetActive(false);
            PopUpBase popUpBase = (PopUpBase)go.AddComponent(dialog.Value);
            Fade(go);
            popUpList.Add(new PopUpManager.PopUpData { popUpType = dialog.Key, popUpBase = popUpBase });
        }
        popUps.popUpList = popUpList.ToArray();
        // The popup manager's loading circle and text start hidden.
        popUps.loadingPopCircle = Hidden(popUps.gameObject, "LoadingCircle");
        popUps.loadingPopText = Hidden(popUps.gameObject, "LoadingText");
        // These helpers find dialogs by their enum names, so they must run after the loop above
        // has created those children.
        BuildNoticeDialogs(popUps.gameObject);
        BuildAvatars(popUps.gameObject);
        BuildRedeem(popUps.gameObject);
        BuildShop(popUps.gameObject);

        ScreenManager screenManager = Add<ScreenManager>(root, "Screens");
        List<ScreenData> screenList = new List<ScreenData>();
        foreach (KeyValuePair<ScreenEnum, Type> screen in Screens)
        {
            GameObject go = Child(screenManager.gameObject, screen.Key.ToString());
            // Only SplashScreen starts active; the other screens wake when they are shown.
            go.SetActive(screen.Key == ScreenEnum.SplashScreen);
            AbstractScreen abstractScreen = (AbstractScreen)go.AddComponent(screen.Value);
            Fade(go);
            screenList.Add(new ScreenData { screenEnum = screen.Key, ascreen = abstractScreen });
        }
        screenManager.screenList = screenList.ToArray();
        screenManager.loadingPopCircle = Hidden(screenManager.gameObject, "LoadingCircle");
        screenManager.loadingPopText = Hidden(screenManager.gameObject, "LoadingText");
        // BuildRooms needs the RoomScreen child made in the loop above, and BuildTable needs the
        // GamePlayScreen entry.
        BuildRooms(screenManager.gameObject);
        BuildTableExtras(popUps.gameObject);
        BuildTable((GamePlayScreen)screenList.Find(screen => screen.screenEnum == ScreenEnum.GamePlayScreen).ascreen);

        // Activating the root last wakes the whole hierarchy at once, with all fields already set.
        root.SetActive(true);
        return root;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// The new object is active and hangs under parent; Hidden and Place adjust that afterwards.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.SetActive(false);
        return go;
    }

    static void Fade(GameObject go)
    {
        FadeInOutAnim anim = go.AddComponent<FadeInOutAnim>();
        anim.fadeSpeed = FadeSpeed;
    }

    static void BuildAudio(GameObject root)
    {
        Audiomanager audio = Add<Audiomanager>(root, "Audiomanager");
        List<SFXItem> sfx = new List<SFXItem>();
        // One SFX item per enum value, each with an empty AudioClip named after it, so both arrays
        // cover every SFX and Music value.
        foreach (SFX item in Enum.GetValues(typeof(SFX)))
        {
            sfx.Add(new SFXItem { _sfx = item, _audioClip = new AudioClip { name = item.ToString() } });
        }
        List<MusicItem> music = new List<MusicItem>();
        foreach (Music item in Enum.GetValues(typeof(Music)))
        {
            music.Add(new MusicItem { _music = item, _audioMusic = new AudioClip { name = item.ToString() } });
        }
        audio._sfxitems = sfx.ToArray();
        audio._musicItems = music.ToArray();
    }

    /// <summary>The card template (back, suit and rank renderers) and the sprites CardGenerator finds by name.</summary>
    static void BuildCards(GameObject root)
    {
        CardGenerator cards = Add<CardGenerator>(root, "CardGenerator");
        List<Sprite> sprites = new List<Sprite>();
        // Four suits and thirteen ranks, 17 sprites in all, named like "CLUB.png" or "10.png".
        foreach (string name in new[] { "CLUB", "DIAMOND", "SPADE", "HEART", "A", "K", "Q", "J", "10", "9", "8", "7", "6", "5", "4", "3", "2" })
        {
            sprites.Add(new Sprite { name = name + ".png" });
        }
        cards._Sprites = sprites.ToArray();
        // The template itself stays hidden; its own SpriteRenderer draws the back, and the Suit
        // and Rank children each have one too.
        GameObject template = Hidden(cards.gameObject, "CardTemplate");
        template.AddComponent<SpriteRenderer>();
        Child(template, "Suit").AddComponent<SpriteRenderer>();
        Child(template, "Rank").AddComponent<SpriteRenderer>();
        cards.CardTemplate = template;
    }

    /// <summary>
    /// The notice dialogs' message label is the Container/ContentLabel that SetLabel and the update
    /// notice write, so a message and a later SetLabel show in one label.
    /// </summary>
    static void BuildNoticeDialogs(GameObject popUps)
    {
        TopupMsgDialogue topUp = popUps.transform.FindChild(PopUpType.TopUpMsgDialogue.ToString()).GetComponent<TopupMsgDialogue>();
        // Both dialogs get the label found at Container/ContentLabel under their own object.
        topUp.msg = topUp.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>();
        MultipleLoginDialog notice = popUps.transform.FindChild(PopUpType.MultipleLogin.ToString()).GetComponent<MultipleLoginDialog>();
        notice.contentLbl = notice.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>();
    }

    /// <summary>AvatarDialog's fourteen avatars, tagged "Avatar" in order, each with its Frame.</summary>
    static void BuildAvatars(GameObject popUps)
    {
        GameObject dialog = popUps.transform.FindChild(PopUpType.AvatarDialog.ToString()).gameObject;
        // Creates Avatar_1 through Avatar_14 in that order, each tagged "Avatar" with an empty
        // Frame child.
        for (int i = 1; i <= 14; i++)
        {
            GameObject avatar = Child(dialog, "Avatar_" + i);
            avatar.tag = "Avatar";
            Child(avatar, "Frame");
        }
    }

    /// <summary>
    /// RedeemDialog's amount input sits on its label (the code reads one through the other) and calls
    /// LabelSliderConnector; its slider calls ChangeValueSlider.
    /// </summary>
    static void BuildRedeem(GameObject popUps)
    {
        RedeemDialog redeem = popUps.transform.FindChild(PopUpType.RedeemDialog.ToString()).GetComponent<RedeemDialog>();
        // The old value object is destroyed at once, not at the end of the frame, and a UIInput is
        // added on updatedcointext's own object, so the input and the label share one GameObject.
        UnityEngine.Object.DestroyImmediate(redeem.updatedcointextValue.gameObject);
        redeem.updatedcointextValue = redeem.updatedcointext.gameObject.AddComponent<UIInput>();
        // Through NGUI's onChange lists, editing the amount calls LabelSliderConnector and moving
        // the slider calls ChangeValueSlider.
        redeem.updatedcointextValue.onChange.Add(new EventDelegate(redeem.LabelSliderConnector));
        redeem.slider.onChange.Add(new EventDelegate(redeem.ChangeValueSlider));
    }

    /// <summary>The coins of the shops' five packs, placeholders of this set-up.</summary>
    static readonly long[] PackCoins = { 10000, 25000, 75000, 200000, 500000 };

    /// <summary>A shop's BuySection_N with its price and coin labels.</summary>
    static UILabel[] BuySection(GameObject shop, int index)
    {
        GameObject section = Child(shop, "BuySection_" + (index + 1));
        // The array is always price label first, coins label second, and BuildShop and
        // BuildTableExtras read it in that order.
        return new[] { Child(section, "Price").AddComponent<UILabel>(), Child(section, "Coins").AddComponent<UILabel>() };
    }

    /// <summary>IAPDialog's five packs (DealsLbl), each a BuySection with its price and coin labels.</summary>
    static void BuildShop(GameObject popUps)
    {
        IAPDialog shop = popUps.transform.FindChild(PopUpType.IAPDialog.ToString()).GetComponent<IAPDialog>();
        // DealsLbl is replaced with a new list holding one entry per pack, in PackCoins order.
        shop.DealsLbl = new List<Labels>();
        for (int i = 0; i < PackCoins.Length; i++)
        {
            UILabel[] labels = BuySection(shop.gameObject, i);
            shop.DealsLbl.Add(new Labels { priceLbl = labels[0], newCoinAmtLbl = labels[1], newCoinAmount = PackCoins[i] });
        }
    }

    /// <summary>RoomScreen's three joined-table buttons, hidden, each with the pulse tween its turn alert plays.</summary>
    static void BuildRooms(GameObject screens)
    {
        RoomScreen rooms = screens.transform.FindChild(ScreenEnum.RoomScreen.ToString()).GetComponent<RoomScreen>();
        // Three buttons, 1_RoomBtn to 3_RoomBtn, all hidden at first.
        rooms.roomBtns = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            rooms.roomBtns[i] = Hidden(rooms.gameObject, (i + 1) + "_RoomBtn");
            TweenScale pulse = rooms.roomBtns[i].AddComponent<TweenScale>();
            // The pulse scales from 0.85 up to full size and stays disabled until something
            // enables it.
            pulse.from = new Vector3(0.85f, 0.85f, 0.85f);
            pulse.to = Vector3.one;
            pulse.enabled = false;
        }
    }

    /// <summary>
    /// IAPInGamePlay's five packs (DealsLbl, as IAPDialog's) and the number of messages ChatDialog
    /// keeps.
    /// </summary>
    static void BuildTableExtras(GameObject popUps)
    {
        IAPInGamePlay shop = popUps.transform.FindChild(PopUpType.IAPInGamePlay.ToString()).GetComponent<IAPInGamePlay>();
        shop.DealsLbl = new List<IAPLabels>();
        for (int i = 0; i < PackCoins.Length; i++)
        {
            UILabel[] labels = BuySection(shop.gameObject, i);
            shop.DealsLbl.Add(new IAPLabels { priceLbl = labels[0], newCoinAmtLbl = labels[1], newCoinAmount = PackCoins[i] });
        }
        // ChatDialog's chatCount is set to 20.
        popUps.transform.FindChild(PopUpType.ChatDialog.ToString()).GetComponent<ChatDialog>().chatCount = 20;
    }

    /// <summary>
    /// The table: five seats Seat_0..Seat_4 (the seat number after the underscore is what
    /// OnSit_Request sends) and the player's own centre seat, the move bar, the pot, the notices
    /// (hidden), the payout and dealt-card templates, and the card deal animation.
    /// </summary>
    static void BuildTable(GamePlayScreen table)
    {
        GameObject go = table.gameObject;
        table.startGameTimer = 3;
        table.countdownDelay = 0.8f;
        // Seats 0 to 4 sit in playerViews at the index that matches their name suffix.
        table.playerViews = new PlayerView[5];
        for (int i = 0; i < table.playerViews.Length; i++)
        {
            table.playerViews[i] = BuildSeat(go, "Seat_" + i, false);
        }
        // MyPlayer is built with own set, which puts its card backs one level deeper under
        // CardPanel; it starts hidden.
        table.myPlayer = BuildSeat(go, "MyPlayer", true);
        table.myPlayer.gameObject.SetActive(false);

        // Place reuses the object the field already refers to, renaming it, reparenting it and
        // setting whether it is active.
        Place(table.CentreContainer, go, "CentreContainer", false);
        // The amount label also carries a UILabelNumberTween.
        Child(table.CentreContainer, "UserAmount_Label").AddComponent<UILabel>().gameObject.AddComponent<UILabelNumberTween>();
        Child(table.CentreContainer, "UserName_Label").AddComponent<UILabel>();
        GameObject bar = Place(table.ChaalUI, go, "ChaalUI", true);
        // The move bar sits 138 units below its parent's origin.
        bar.transform.localPosition = new Vector3(0f, -138f, 0f);
        Place(table.chaalButton, bar, "ChaalButton", true);
        Place(table.showButtonActive, bar, "ShowButtonActive", true);
        Place(table.showButtonDeactive, bar, "DeactiveShowButton", true);
        // These five buttons are plain named children with no component and no field.
        foreach (string button in new[] { "BlindButton", "PackButton", "SideShowButton", "DeActiveSideShowButton", "ALLIN" })
        {
            Child(bar, button);
        }
        // Plus and minus each get a BoxCollider, whose enabled state Click checks, and a
        // Background sprite.
        foreach (GameObject step in new[] { Place(table.plusButton, bar, "PlusButton", true), Place(table.minusButton, bar, "MinusButton", true) })
        {
            step.AddComponent<BoxCollider>();
            Child(step, "Background").AddComponent<UISprite>();
        }
        // betAmount is a component, so its GameObject is what gets placed.
        Place(table.betAmount.gameObject, bar, "BetAmount", true);
        Place(table.seeBtnLoadingImg, go, "SeeLoading", false);
        // Place returns the object it placed, so each notice's label is created as its child.
        Child(Place(table.notificationUI, go, "Notification", false), "Text_Label").AddComponent<UILabel>();
        Child(Place(table.tipNotificationUI, go, "TipNotification", false), "Label").AddComponent<UILabel>();
        Child(Place(table.nextRoundNotice, go, "NextRoundNotice", false), "Label").AddComponent<UILabel>();
        Child(Place(table.userWinLable, go, "UserWinLabel", false), "Label").AddComponent<UILabel>();
        BuildPot(Place(table.potContainer, go, "PotContainer", false));
        BuildPot(Place(table.potContainerSecond, go, "PotContainerSecond", false));
        Place(table.loadingGO, go, "Loading", false).AddComponent<LoadingTimerPopup>();
        Place(table.tipBtn, go, "TipBtn", false);
        GameObject tip = Place(table.tipUI, go, "TipUI", false);
        tip.AddComponent<TweenPosition>();
        tip.AddComponent<TweenAlpha>();
        Child(tip, "Label").AddComponent<UILabel>();
        Place(table.chatButton, go, "ChatButton", false);
        Place(table.sitOutBtn, go, "SitOut_Btn", false);
        Place(table.resumeGameBtn, go, "ResumeGame_Btn", false);
        Place(table.topUpButton, go, "TopUP_Btn", true);

        // The Prefabs container is hidden, so the templates under it stay out of Find and Print
        // even though each is set active.
        GameObject prefabs = Hidden(go, "Prefabs");
        GameObject payout = Place(table.tempPotContainerPrefab, prefabs, "PotContainerAnim", true);
        // The payout template is tagged "PotContainerAnim".
        payout.tag = "PotContainerAnim";
        payout.AddComponent<TweenAlpha>();
        payout.AddComponent<TranslateGO>();
        Child(payout, "Label").AddComponent<UILabel>();
        CardDistributionAnim deal = Add<CardDistributionAnim>(go, "CardDistribution");
        Place(deal.initalCardPosition.gameObject, deal.gameObject, "InitialCardPosition", true);
        // The dealt-card template moves with a TweenPosition that has a duration of 0.2.
        Place(deal.cards, prefabs, "Card", true).AddComponent<TweenPosition>().duration = 0.2f;
    }

    /// <summary>A seat as OnSit_Request, CardDistributionAnim and PlayerView index it.</summary>
    static PlayerView BuildSeat(GameObject table, string name, bool own)
    {
        GameObject seat = Child(table, name);
        PlayerView view = seat.AddComponent<PlayerView>();
        Place(view.sitHere, seat, "SitHere_Container", true).AddComponent<BoxCollider>();
        Child(view.sitHere, "Label").AddComponent<UILabel>();
        Place(view.arrowOfSitHere, view.sitHere, "Arrow", true);
        GameObject container = Place(view.playerContainer, seat, "PlayerContainer", true);
        GameObject player = Child(container, "Player");
        Place(view.playerPic.gameObject, player, "Avatar", true);
        Place(view.playerName.gameObject, player, "Name", true);
        Place(view.playerChipAmount.gameObject, player, "ChipAmount", true);
        Hidden(container, "Win");
        Hidden(container, "WinOther");
        GameObject cards = Child(container, "Card_Container");
        // The own seat's backs sit at Card_Container/CardPanel/CardBack, and the other seats'
        // backs at Card_Container/CardBack.
        GameObject backs = Place(view.BackCardsUI, own ? Child(cards, "CardPanel") : cards, "CardBack", false);
        GameObject open = Place(view.showOpenCardsUI, cards, "OpenCards", false);
        view.showCards = new GameObject[3];
        // Each seat has three hidden card backs, Card_1 to Card_3, and three open cards of the
        // same names, each with smallSuitImg, LargeSuitImg and Number sprites; showCards[i] is
        // open card i+1.
        for (int i = 0; i < 3; i++)
        {
            Hidden(backs, "Card_" + (i + 1));
            view.showCards[i] = Child(open, "Card_" + (i + 1));
            foreach (string part in new[] { "smallSuitImg", "LargeSuitImg", "Number" })
            {
                Child(view.showCards[i], part).AddComponent<UISprite>();
            }
        }
        Place(view.timer, container, "Timer", false).AddComponent<UISprite>();
        Child(Place(view.waitingUI, container, "Waiting", false), "Label").AddComponent<UILabel>();
        Child(Place(view.playStateUI, container, "PlayState", false), "Label").AddComponent<UILabel>();
        Child(Place(view.playerLastChaalUI, container, "LastChaal", false), "PlayerAmount_Label").AddComponent<UILabel>();
        Child(Place(view.opponetWinLable, container, "WinLabel", false), "Label").AddComponent<UILabel>();
        Child(Place(view.chatPopUP, container, "ChatPopUp", false), "Text_Label").AddComponent<UILabel>();
        Place(view.DealerUI, container, "Dealer", false);
        Place(view.sideShowAnim, container, "SideShowAnim", false);
        Place(view.seeButton, container, "SeeButton", false).AddComponent<BoxCollider>();
        // PackTarget hangs directly under the seat, not under PlayerContainer.
        Place(view.packTarget, seat, "PackTarget", true);
        // The boot amount starts hidden, with position and alpha tweens and a Label child.
        GameObject boot = Place(view.bootAmountUI, seat, "BootAmount", false);
        boot.AddComponent<TweenPosition>();
        boot.AddComponent<TweenAlpha>();
        Child(boot, "Label").AddComponent<UILabel>();
        return view;
    }

    /// <summary>A pot with its amount and the mini pot that carries the deducted cut.</summary>
    static void BuildPot(GameObject pot)
    {
        // The pot's amount label tweens its number, and the hidden mini pot has its own label,
        // alpha tween and TranslateGO.
        Child(pot, "PotAmount_Label").AddComponent<UILabel>().gameObject.AddComponent<UILabelNumberTween>();
        GameObject mini = Hidden(pot, "MiniPotContainer");
        mini.AddComponent<TweenAlpha>();
        mini.AddComponent<TranslateGO>();
        Child(mini, "PotAmount_Label").AddComponent<UILabel>();
    }

    /// <summary>Names a blank object filled in for a serialized field and puts it where the scene held it.</summary>
    static GameObject Place(GameObject go, GameObject parent, string name, bool active)
    {
        // The object is renamed, reparented and set active or inactive, then returned for
        // chaining.
        go.name = name;
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }
}
