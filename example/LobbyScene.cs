/*
 * Builds scene 0 as a tree of named objects under one Canvas, wiring each button to a method of
 * the component that owns it. Build first makes sure the kept objects and Scenes.Config exist,
 * because the arena, pin, gem and check-in loops read Config's tables while they build. It then
 * makes the splash, the lobby header, the Shop, the panels and finally the dialogs. Along the way
 * it passes on the Lobby and Competition objects that later buttons call. Order matters where a
 * field is copied at build time rather than read at click time: Dialogs copies lobby.lobby and
 * lobby.championships, so those panels must exist first.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 0: the splash, the lobby with its panels (the lobby itself, personal matches, championships,
/// LAN room, shop) and the dialogs. The dialogs are named after the ShowDialog keys.
/// </summary>
public static class LobbyScene
{
    public static void Build()
    {
        // This must run before any Scenes.Config read below. On a later load of scene 0 it returns
        // at once while the kept objects still exist.
        Scenes.KeepOnce();
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<MoneyManage>();
        canvas.AddComponent<EventListener>();

        Splash splash = Make<Splash>("Splash", canvas);
        splash.gameObject.AddComponent<DOTweenAnimation>();
        Label("Title", splash.gameObject, "Bowling");
        Button("PlayGame", splash.gameObject, splash.PlayGame, "Play");

        Lobby lobby = Make<Lobby>("Lobby", canvas, false);
        splash.lobby = lobby.gameObject;
        PlayerInfo(lobby.gameObject);
        lobby.setting = Button("Setting", lobby.gameObject, lobby.Setting, "Setting").gameObject;
        // The lambda reads lobby.personal and lobby.back only when clicked, so it works even
        // though personal is assigned further down. It returns from the personal panel and swaps
        // itself back for the Setting button.
        lobby.back = Button("Back", lobby.gameObject, () =>
        {
            lobby.BackLobby(lobby.personal);
            lobby.setting.SetActive(true);
            lobby.back.SetActive(false);
        }, "Back").gameObject;
        // Back starts hidden. Only the Global button in MainPanel brings it up, and only while the
        // personal panel is active.
        lobby.back.SetActive(false);

        GameObject panels = Make("Panels", lobby.gameObject);
        // Shop is made before the panels that open it, because MainPanel and PersonalPanel hand
        // its GameObject to their Shop, NoAds and Equipment buttons. Those buttons switch it on,
        // and ShopClose switches it off.
        GameObject shop = Shop(panels);
        lobby.lobby = MainPanel(panels, lobby, shop);
        Competition competition = PersonalPanel(panels, shop);
        lobby.personal = competition.gameObject;
        lobby.championships = ChampionshipsPanel(panels, lobby);
        lobby.lan_room = LanRoomPanel(panels);
        // The loading object goes under the canvas, as a sibling of the lobby rather than a child
        // of it.
        lobby.loading = Loading(canvas).gameObject;

        // Dialogs runs last because ChampionshipsShow copies lobby.lobby and lobby.championships
        // at build time, so both fields must already be set.
        Dialogs(canvas, lobby, competition);
    }

    static void PlayerInfo(GameObject parent)
    {
        PlayerInfo info = Make<PlayerInfo>("PlayerInfo", parent);
        info.playerIcon = Picture("Icon", info.gameObject);
        info.playerName = Label("Name", info.gameObject);
        info.playerLevel = Label("Level", info.gameObject);
        info.playerExp = Picture("Exp", info.gameObject);
        info.playerCoins = Label("Coins", info.gameObject);
        info.playerJewel = Label("Gems", info.gameObject);
    }

    static GameObject MainPanel(GameObject panels, Lobby lobby, GameObject shop)
    {
        GameObject main = Make("Main", panels);
        Button("Personal", main, () => lobby.BtnClick("Personal"), "Personal");
        // Global first calls BtnClick, then checks lobby.personal. If the personal panel is active
        // after that call, Setting is hidden and Back shown; the Back lambda in Build undoes
        // exactly this state.
        Button("Global", main, () =>
        {
            lobby.BtnClick("Global");
            if (lobby.personal.activeSelf)
            {
                lobby.setting.SetActive(false);
                lobby.back.SetActive(true);
            }
        }, "Global");
        Button("Championships", main, () => lobby.BtnClick("Championships"), "Championships");
        Button("LAN", main, () => lobby.BtnClick("LAN"), "LAN");
        Button("CheckIn", main, lobby.CheckIn, "Check-in");
        Button("Shop", main, () => shop.SetActive(true), "Shop");
        lobby.moreAdBtn = Button("More", main, lobby.ShowMore, "More games").gameObject;
        lobby.no_ad = Button("NoAds", main, () => shop.SetActive(true), "No ads").gameObject;
        // No action is given here because the handler is ShowVideo on the FreeReward added to the
        // button's own object in this same line. The listener can only be attached once that
        // component exists, on the next line.
        FreeReward free = Button("FreeCoins", main, null).gameObject.AddComponent<FreeReward>();
        free.GetComponent<Button>().onClick.AddListener(free.ShowVideo);
        free.freeCoinsTime = Label("Time", free.gameObject);
        return main;
    }

    /// <summary>Competition sits two levels below Lobby: it reaches it by transform.parent.parent.</summary>
    static Competition PersonalPanel(GameObject panels, GameObject shop)
    {
        Competition c = Make<Competition>("Personal", panels, false);
        GameObject personal = c.gameObject;
        c.topBanner = Make<DOTweenAnimation>("TopBanner", personal);
        c.bottomBanner = Make<DOTweenAnimation>("BottomBanner", personal);
        c.title = (RectTransform)Label("Title", personal, "Choose an arena").transform;
        c.facebookLoginBtn = Button("FacebookLogin", personal, c.LoginFacebook, "Facebook").gameObject;
        c.EquipmentBtn = Button("Equipment", personal, () => shop.SetActive(true), "Equipment").gameObject;

        c.scenes = Make("Scenes", personal);
        // SceneList and its Content child hold one page per arena, and Left and Right step through
        // them with MoveScene(true) and MoveScene(false).
        c.sceneList = Make<UUICenterOnChild>("SceneList", c.scenes);
        c.sceneList.content = Make("Content", c.sceneList.gameObject).transform;
        for (int i = 0; i < Scenes.Config._scenes.Count; i++)
        {
            // The copy is needed because a lambda captures the for variable itself. Without it,
            // every page would call SceneChoose with Config._scenes.Count.
            int index = i;
            ProductConfig.SceneProperty arena = Scenes.Config._scenes[i];
            GameObject page = Button("Arena" + (i + 1), c.sceneList.content.gameObject, () => c.SceneChoose(index)).gameObject;
            // Pages sit 700 apart on x. With the three arenas of Scenes.Tables, Arena1 is at 0,
            // Arena2 at 700 and Arena3 at 1400.
            At(page, 700 * i, 0);
            Label("Name", page, arena.sceneName);
            Label("Prize", page, "Prize " + arena.prizeNum);
            // A fee of zero reads Free, as for the Beginner arena; the Classic arena reads Entry
            // 500.
            Label("Fee", page, arena.entryFee == 0 ? "Free" : "Entry " + arena.entryFee);
            Label("Online", page, arena.onlinePerson + " online");
        }
        c.leftButton = Button("Left", c.scenes, () => c.MoveScene(true)).transform;
        c.rightButton = Button("Right", c.scenes, () => c.MoveScene(false)).transform;

        c.vsPanel = Make("VsPanel", personal, false);
        c.worldMap = Make("WorldMap", c.vsPanel, false);
        c.worldMap.AddComponent<DOTweenAnimation>();
        Picture("Player", c.worldMap);
        // The two cards differ only in the icon's x: 0 for Player1 and 450 for Player2.
        c.player1 = PlayerCard("Player1", c.vsPanel, 0);
        c.player2 = PlayerCard("Player2", c.vsPanel, 450);
        GameObject prize = Make("Coins", c.vsPanel, false);
        Label("Num", prize, "0");
        c.coins1 = Make("Coins1", prize).transform;
        c.coins2 = Make("Coins2", prize).transform;
        // c.coins is a Coin prefab with an Image showing the Coin sprite. Coins1 and Coins2 are
        // separate transforms under the Coins object, both kept on Competition.
        c.coins = Prefab("Coin");
        c.coins.AddComponent<Image>().sprite = Art("Coin");
        Make<UnityArmatureComponent>("VS", c.vsPanel, false);
        c.exitMatchingBtn = Button("StopMatching", c.vsPanel, c.StopMatching, "Stop").gameObject;
        return c;
    }

    /// <summary>
    /// Makes Icon at x iconX under the card, with IconRound/HeadIcon, a Name label and Level/Value.
    /// It returns the card, not the icon, so a caller that needs the icon looks it up by the name
    /// Icon, as ChampionshipsPanel does.
    /// </summary>
    static GameObject PlayerCard(string name, GameObject parent, float iconX)
    {
        GameObject card = Make(name, parent);
        GameObject icon = Make("Icon", card);
        At(icon, iconX, 0);
        Picture("HeadIcon", Make("IconRound", icon));
        Label("Name", icon);
        Label("Value", Make("Level", icon));
        return card;
    }

    static GameObject ChampionshipsPanel(GameObject panels, Lobby lobby)
    {
        GameObject championships = Make("Championships", panels, false);
        Label("Title", championships, "Championships");
        // Back passes the championships panel itself to BackLobby, just as Build's Back passes
        // lobby.personal.
        Button("Back", championships, () => lobby.BackLobby(championships), "Back");
        ChampionshipsManage manage = championships.AddComponent<ChampionshipsManage>();
        manage.stage = Label("Stage", championships);
        // There are eight seats, Seat1 to Seat8, each with Name, Level and Round labels that
        // ChampionshipsManage reaches through players[i].
        manage.players = new Transform[8];
        for (int i = 0; i < manage.players.Length; i++)
        {
            manage.players[i] = Make("Seat" + (i + 1), championships).transform;
            Label("Name", manage.players[i].gameObject);
            Label("Level", manage.players[i].gameObject);
            Label("Round", manage.players[i].gameObject);
        }
        manage.playBtn = Button("Play", championships, manage.PlayGame, "Play").gameObject;
        ChamoionshipsInfo info = Make<ChamoionshipsInfo>("Info", championships, false);
        // Both cards put their icon at x 0, and info keeps only the Icon transforms found under
        // each card.
        info.icon1 = PlayerCard("Player1", info.gameObject, 0).transform.Find("Icon");
        info.icon2 = PlayerCard("Player2", info.gameObject, 0).transform.Find("Icon");
        info.vsAnim = Make<UnityArmatureComponent>("VS", info.gameObject, false).gameObject;
        manage.info = info;
        return championships;
    }

    /// <summary>Create or search; the rooms heard are buttons Room1.. that join; StartGame is the host's.</summary>
    static GameObject LanRoomPanel(GameObject panels)
    {
        LanRoomManage lan = Make<LanRoomManage>("LanRoom", panels, false);
        Label("Title", lan.gameObject, "LAN");
        lan.status = Label("Status", lan.gameObject);
        lan.roomButtons = Make("RoomButtons", lan.gameObject);
        Button("CreateRoom", lan.roomButtons, lan.CreateRoom, "Create room");
        Button("SearchRoom", lan.roomButtons, lan.SearchRoom, "Search");
        // There are four room buttons, Room1 to Room4. Each calls JoinRoom with its own index, 0
        // to 3, copied per iteration for the same closure reason as the arena pages.
        lan.rooms = new Button[4];
        for (int i = 0; i < lan.rooms.Length; i++)
        {
            int index = i;
            lan.rooms[i] = Button("Room" + (i + 1), lan.gameObject, () => lan.JoinRoom(index));
            Label("Name", lan.rooms[i].gameObject);
        }
        lan.startGame = Button("StartGame", lan.gameObject, lan.StartGame, "Start").gameObject;
        Button("Back", lan.gameObject, lan.Back, "Back");
        return lan.gameObject;
    }

    static GameObject Shop(GameObject panels)
    {
        GameObject shop = Make("Shop", panels, false);
        Button("ShopClose", shop, () => shop.SetActive(false), "Close");
        // The two sprites are loaded once and shared by every PinItem.
        Sprite coins = Art("CoinsIcon"), gems = Art("GemsIcon");
        GameObject pins = Make("Pins", shop);
        // One PanItem is made per Config._pins entry, four with Scenes.Tables. Each has a Get
        // button whose Bg child holds Text and Icon, a Use button, and a Choose label that starts
        // inactive; Get and Use get no action here.
        for (int i = 0; i < Scenes.Config._pins.Count; i++)
        {
            GameObject item = Make("PanItem" + (i + 1), pins);
            Label("Name", Make("Title", item));
            Label("Desc", item, "Exp +&%");
            GameObject bg = Make("Bg", Button("Get", item, null).gameObject);
            Label("Text", bg);
            Picture("Icon", bg);
            Button("Use", item, null, "Use");
            Label("Choose", item, "In use").gameObject.SetActive(false);
            PinItem pin = item.AddComponent<PinItem>();
            pin.coins = coins;
            pin.gems = gems;
        }
        GameObject gemPacks = Make("Gems", shop);
        // One GemItem is made per Config._gems entry, three with Scenes.Tables, each with a Num
        // label and a Get button whose Bg holds the Text.
        for (int i = 0; i < Scenes.Config._gems.Count; i++)
        {
            GameObject item = Make("GemItem" + (i + 1), gemPacks);
            Label("Num", item);
            Label("Text", Make("Bg", Button("Get", item, null).gameObject));
            item.AddComponent<GemsItem>();
        }
        return shop;
    }

    static void Dialogs(GameObject canvas, Lobby lobby, Competition competition)
    {
        GameObject dialogs = Make("Dialogs", canvas);

        CheckInDialog checkIn = Make<CheckInDialog>("CheckInShow", dialogs, false);
        // One Day object is made per Config._logins entry, which gives Day1 to Day7 with the table
        // in Scenes.Tables.
        for (int i = 0; i < Scenes.Config._logins.Count; i++)
        {
            GameObject day = Make("Day" + (i + 1), checkIn.gameObject);
            Label("Title", day, "Day " + (i + 1));
            ProductConfig.LoginProperty login = Scenes.Config._logins[i];
            // Only BALL and PIN days get a name, so MONEY days show an empty description. The
            // names match _balls[4] and _pins[2] in Scenes.Tables, so day 3 reads Illusion Pin and
            // day 7 reads Agate Ball.
            string prize = login.reward == RewardType.BALL ? "Agate Ball" : login.reward == RewardType.PIN ? "Illusion Pin" : "";
            Label("Desc", day, prize);
            // Blcok and Choose both start inactive on every day.
            Label("Blcok", day, "Claimed").gameObject.SetActive(false);
            Label("Choose", day, "Today").gameObject.SetActive(false);
            day.AddComponent<CheckInItem>();
        }
        checkIn.checkIn = Button("Claim", checkIn.gameObject, checkIn.CheckIn, "Claim");
        Button("Close", checkIn.gameObject, checkIn.CloseDialog, "Close");

        SettingDialog setting = Make<SettingDialog>("Setting", dialogs, false);
        // Each status label is a child of its button: Music holds MusicStatus and Sound holds
        // SoundStatus.
        setting.musicStatus = Label("MusicStatus", Button("Music", setting.gameObject, setting.Music).gameObject);
        setting.soundStatus = Label("SoundStatus", Button("Sound", setting.gameObject, setting.Sound).gameObject);
        setting.playerName = Make<InputField>("Name", setting.gameObject);
        Button("Close", setting.gameObject, setting.Close, "Close");

        BattleResultDialog result = Make<BattleResultDialog>("Result", dialogs, false);
        result.coins = Reward("Coins", result.gameObject, "Prize");
        result.coinsBuff = Reward("CoinsBuff", result.gameObject, "Ball bonus");
        result.coinsLose = Reward("CoinsLose", result.gameObject, "Lane bonus");
        // Of the five result lines, only CoinsLose starts inactive.
        result.coinsLose.SetActive(false);
        result.exp = Reward("Exp", result.gameObject, "Exp");
        result.expBuff = Reward("ExpBuff", result.gameObject, "Pin bonus");
        Button("Ok", result.gameObject, result.Ok, "OK");

        ChampionshipsDialog championships = Make<ChampionshipsDialog>("ChampionshipsShow", dialogs, false);
        // These are copies of the GameObjects at this moment, which is why Build calls Dialogs
        // only after lobby.lobby and lobby.championships are set.
        championships.lobby = lobby.lobby;
        championships.championships = lobby.championships;
        Label("Text", championships.gameObject, "Entry fee 10000 coins");
        Button("JoinGame", championships.gameObject, championships.JoinGame, "Join");
        Button("Close", championships.gameObject, championships.Close, "Close");

        GameObject exit = Make("ExitMatching", dialogs, false);
        Label("Text", exit, "Stop matching?");
        // Confirm stops matching through the Competition made in PersonalPanel and then closes the
        // dialog; Cancel only closes it.
        Button("Confirm", exit, () =>
        {
            competition.ExitMaching();
            exit.SetActive(false);
        }, "Yes");
        Button("Cancel", exit, () => exit.SetActive(false), "No");

        // DialogManage goes on the Dialogs parent once every dialog exists. Its message box is one
        // more child of Dialogs, and messageText is that box's Text label.
        DialogManage manage = dialogs.AddComponent<DialogManage>();
        manage.message = Make("Message", dialogs, false);
        manage.messageText = Label("Text", manage.message);
    }

    /// <summary>
    /// A line is a Title label with the given text plus an empty Value label, returned as the
    /// line's GameObject.
    /// </summary>
    static GameObject Reward(string name, GameObject parent, string title)
    {
        GameObject line = Make(name, parent);
        Label("Title", line, title);
        Label("Value", line);
        return line;
    }
}
