/*
 * Builds the three play scenes. Each runs KeepOnce and GamePool first, then adds a match manager
 * to the main camera, then builds a Canvas whose labels, images and panels are stored in that
 * manager's fields. The helpers below make the shared parts: the ball, pin and lane materials, the
 * turn and tips images, the help armatures, the score frames and the result panel. Some links go
 * by name: BuildLan finds the Server and Client rows with Find, and BuildVs finds the CoinsPlane
 * made inside GameOver. Renaming those children breaks the lookups.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scenes 1 (single player), 2 (LAN match) and 3 (VS match). The match managers sit on the main
/// camera, whose intro clip ends in GameStart.
/// </summary>
public static class PlayScenes
{
    public static void BuildSinglePlayer()
    {
        // KeepOnce and GamePool come before the manager is added, so the kept objects and the pool
        // already exist when it is.
        Scenes.KeepOnce();
        Scenes.GamePool();
        GameManage game = MainCamera().AddComponent<GameManage>();
        Make<MeshRenderer>("Lane").material = Paint("Lane");
        Materials();

        GameObject canvas = Make("Canvas");
        GameObject scores = Make("Scores", canvas);
        // Five frames are made, Frame1 to Frame5, each with a 0-based index and a Block image that
        // starts disabled.
        game.scoreItems = new ScoreItem[5];
        for (int i = 0; i < 5; i++)
        {
            ScoreItem item = Make<ScoreItem>("Frame" + (i + 1), scores);
            item.index = i;
            item.scoreTexts = FrameTexts(item.gameObject, i);
            item.block = Block(item.gameObject);
            game.scoreItems[i] = item;
        }
        // Total sits beside the frames under Scores.
        game.totalScore = Label("Total", scores);
        Tips(canvas);
        Help(canvas);
        game.gameOver = Make("GameOver", canvas, false);
        game.gameOverScore = Label("TotalScore", game.gameOver);
        game.pause = Make("PausePanel", canvas, false);
        // The Pause button sits on the canvas itself rather than inside PausePanel, which holds
        // only PauseOK and PauseCancel.
        Button("Pause", canvas, game.Pause, "Pause");
        Button("PauseOK", game.pause, game.PauseOK, "Back to lobby");
        Button("PauseCancel", game.pause, game.PauseCancel, "Go on");
        game.loading = Loading(canvas).gameObject;
    }

    public static void BuildLan()
    {
        Scenes.KeepOnce();
        Scenes.GamePool();
        MultiPlayerManage lan = MainCamera().AddComponent<MultiPlayerManage>();
        // Each LAN scene gets its own three arena prefabs from Scenes.Arenas.
        lan.scenes = Scenes.Arenas();
        Materials();
        // The four turn and result sprites go straight into the manager's fields through out
        // parameters.
        Sprites(out lan.yourTurn, out lan.oppoTurn, out lan.yourWin, out lan.yourLose);

        GameObject canvas = Make("Canvas");
        lan.vsPanel = Make("VsPanel", canvas, false);
        // These use the same card layout as the lobby's PlayerCard: icon at x 0 for Player1 and
        // 450 for Player2.
        VsCard("Player1", lan.vsPanel, 0);
        VsCard("Player2", lan.vsPanel, 450);
        Make<UnityArmatureComponent>("VS", lan.vsPanel);

        lan.topInfo = Make("TopInfo", canvas);
        // The two top badges differ only in their parent's name, PlayerServer or PlayerClient.
        // Each holds an Icon with Name, Level, Exp/ExpValue and Coins/CoinsValue.
        foreach (string side in new[] { "PlayerServer", "PlayerClient" })
        {
            GameObject icon = Make("Icon", Make(side, lan.topInfo));
            Label("Name", icon);
            Label("Level", icon);
            Picture("ExpValue", Make("Exp", icon));
            Label("CoinsValue", Make("Coins", icon));
        }

        lan.gameInfo = Make("GameInfo", canvas, false);
        GameObject names = Make("Socres", lan.gameInfo);
        Label("Name", Make("ServerScore", names));
        Label("Name", Make("ClientScore", names));
        lan.player1Choose = Picture("Player1Choose", lan.gameInfo);
        lan.player2Choose = Picture("Player2Choose", lan.gameInfo);
        // Only Player1Choose starts enabled, as in BuildVs.
        lan.player2Choose.enabled = false;
        lan.turnImage = Turn(lan.gameInfo);
        Button("Pause", lan.gameInfo, lan.ShowPause, "Pause");
        lan.multiPlayerBottle = Make<MultiPlayerBottle>("Bottles", lan.gameInfo);
        lan.multiPlayerBottle.bottleOn = Art("BottleOn");
        lan.multiPlayerBottle.bottleOff = Art("BottleOff");
        // Ten bottle images are made, Bottle1 to Bottle10, all starting on the bottleOn sprite.
        lan.multiPlayerBottle.bottleImage = new Image[10];
        for (int i = 0; i < 10; i++)
        {
            lan.multiPlayerBottle.bottleImage[i] = Make<Image>("Bottle" + (i + 1), lan.multiPlayerBottle.gameObject);
            lan.multiPlayerBottle.bottleImage[i].sprite = lan.multiPlayerBottle.bottleOn;
        }
        Tips(lan.gameInfo);

        GameObject scores = Make("Scores", canvas);
        lan.scores = scores.transform;
        lan.serverScoreItems = LanFrames(Make("Server", scores), true);
        // Find looks up the Server row Make has just created, so this Total label lands beside the
        // server frames; the Client row does the same below. Both labels start as "Total : 0".
        lan.playerServerTotalScore = Label("Total", scores.transform.Find("Server").gameObject, "Total : 0");
        lan.clientScoreItems = LanFrames(Make("Client", scores), false);
        lan.playerClientTotalScore = Label("Total", scores.transform.Find("Client").gameObject, "Total : 0");

        lan.gameOver = GameOver(canvas);
        lan.pausePanel = Make("PausePanel", canvas, false);
        Label("Text", lan.pausePanel, "Leave the match?");
        Button("PauseOK", lan.pausePanel, lan.PauseForExit, "Leave");
        // Here PauseCancel only hides the panel, while PauseOK leaves through the manager.
        Button("PauseCancel", lan.pausePanel, () => lan.pausePanel.SetActive(false), "Go on");
        lan.timeOutPanel = Make("TimeOut", canvas, false);
        Label("Text", lan.timeOutPanel, "The connection was lost");
        Button("TimeOutReturn", lan.timeOutPanel, lan.TimeOutReturnLobby, "Return");
        Help(canvas);
        lan.loading = Loading(canvas).gameObject;
    }

    public static void BuildVs()
    {
        Scenes.KeepOnce();
        Scenes.GamePool();
        VSPlayerManage vs = MainCamera().AddComponent<VSPlayerManage>();
        vs.scenes = Scenes.Arenas();
        Materials();
        Sprites(out vs.yourTurn, out vs.oppoTurn, out vs.yourWin, out vs.yourLose);

        GameObject canvas = Make("Canvas");
        // BuildVs makes VsPanel without the false argument used for LAN. It keeps each player's
        // icon, name, level, coins and progress as separate manager fields instead of using
        // VsCard.
        vs.vsPanel = Make("VsPanel", canvas);
        GameObject player1 = Make("Player1", vs.vsPanel);
        vs.player1Icon = Picture("Icon", player1);
        vs.player1Name = Label("Name", player1);
        vs.player1Level = Label("Level", player1);
        vs.player1Coins = Label("Coins", player1);
        vs.player1Progress = Picture("Progress", player1);
        GameObject player2 = Make("Player2", vs.vsPanel);
        vs.player2Icon = Picture("Icon", player2);
        vs.player2Name = Label("Name", player2);
        vs.player2Level = Label("Level", player2);
        vs.player2Coins = Label("Coins", player2);
        vs.player2Progress = Picture("Progress", player2);
        Label("VS", vs.vsPanel, "VS");
        vs.waitPlayer = Make("WaitPlayer", canvas, false);

        vs.topInfo = Make("TopInfo", canvas);
        Label("Text", Make("VsTitle", vs.topInfo));

        vs.gameInfo = Make("GameInfo", canvas, false);
        GameObject bottom1 = Make("Player1", vs.gameInfo);
        vs.player1BottomIcon = Picture("Icon", bottom1);
        vs.player1BottomName = Label("Name", bottom1);
        vs.player1Choose = Picture("Choose", bottom1);
        vs.player1ShootTime = Picture("ShootTime", bottom1);
        GameObject bottom2 = Make("Player2", vs.gameInfo);
        vs.player2BottomIcon = Picture("Icon", bottom2);
        vs.player2BottomName = Label("Name", bottom2);
        vs.player2Choose = Picture("Choose", bottom2);
        // As in BuildLan, only player1's Choose image starts enabled.
        vs.player2Choose.enabled = false;
        vs.player2ShootTime = Picture("ShootTime", bottom2);
        vs.turnImage = Turn(vs.gameInfo);
        Button("Pause", vs.gameInfo, vs.Pause, "Pause");
        Tips(vs.gameInfo);

        GameObject scores = Make("Scores", canvas);
        vs.scores = scores.transform;
        GameObject row1 = Make("Player1", scores);
        // Player1's row is built with isVSPlayer true and Player2's with false. Unlike the LAN
        // rows, these frames also get a Block image.
        vs.player1ScoreItems = VsFrames(row1, true);
        vs.player1TotalScore = Label("Total", row1);
        GameObject row2 = Make("Player2", scores);
        vs.player2ScoreItems = VsFrames(row2, false);
        vs.player2TotalScore = Label("Total", row2);

        vs.gameOver = GameOver(canvas);
        // This depends on GameOver having made a direct child named CoinsPlane; if that child were
        // renamed, Find would return null.
        vs.coinsPlane = vs.gameOver.transform.Find("CoinsPlane");
        vs.coins = Prefab("Coin");
        vs.coins.AddComponent<Image>().sprite = Art("Coin");
        vs.pause = Make("PausePanel", canvas, false);
        Label("Text", vs.pause, "Leave the match?");
        Button("PauseOK", vs.pause, vs.PauseOK, "Leave");
        Button("PauseCancel", vs.pause, vs.PauseCancel, "Go on");
        vs.timeOut = Make("TimeOut", canvas, false);
        Label("Text", vs.timeOut, "Please check your network");
        Button("TimeOutReturn", vs.timeOut, vs.TimeOutReturn, "Return");
        Help(canvas);
        vs.loading = Loading(canvas).gameObject;
    }

    /// <summary>
    /// MaterialsManage is a root object holding the Ball, Pin and Lane materials. The single player
    /// scene also paints its own Lane mesh before calling this.
    /// </summary>
    static void Materials()
    {
        MaterialsManage materials = Make<MaterialsManage>("Materials");
        materials.ballMaterial = Paint("Ball");
        materials.pinMaterial = Paint("Pin");
        materials.laneMaterial = Paint("Lane");
    }

    static void Sprites(out Sprite yourTurn, out Sprite oppoTurn, out Sprite yourWin, out Sprite yourLose)
    {
        yourTurn = Art("YourTurn");
        oppoTurn = Art("OpponentTurn");
        yourWin = Art("YouWin");
        yourLose = Art("YouLose");
    }

    /// <summary>
    /// Turn starts at scale zero, so it covers nothing until something scales it up.
    /// </summary>
    static Image Turn(GameObject parent)
    {
        Image turn = Picture("Turn", parent);
        turn.transform.localScale = Vector3.zero;
        return turn;
    }

    static void Tips(GameObject parent)
    {
        GameTips tips = Make<GameTips>("Tips", parent);
        tips.gameObject.AddComponent<Image>();
        // Tips gets its own Image and starts at scale zero like Turn. Its four sprites are Strike,
        // Spare (into sharp), LetSpare (into letSharp) and LetGo.
        tips.transform.localScale = Vector3.zero;
        tips.strike = Art("Strike");
        tips.sharp = Art("Spare");
        tips.letSharp = Art("LetSpare");
        tips.letGo = Art("LetGo");
    }

    static void Help(GameObject parent)
    {
        GameHelp help = Make<GameHelp>("GameHelp", parent);
        help.phoneArmature = Make<UnityArmatureComponent>("Phone", help.gameObject, false);
        help.helpArmature = Make<UnityArmatureComponent>("Hand", help.gameObject, false);
    }

    /// <summary>
    /// This builds the same tree as LobbyScene.PlayerCard but returns nothing, since BuildLan keeps
    /// only vsPanel.
    /// </summary>
    static void VsCard(string name, GameObject parent, float iconX)
    {
        GameObject icon = Make("Icon", Make(name, parent));
        At(icon, iconX, 0);
        Picture("HeadIcon", Make("IconRound", icon));
        Label("Name", icon);
        Label("Value", Make("Level", icon));
    }

    /// <summary>Frames 1 to 4 have two balls, frame 5 three; the last text is the frame's total.</summary>
    static Text[] FrameTexts(GameObject frame, int index)
    {
        // Trace: index 4 gives four texts, Ball1 to Ball3 then Score; any other index gives Ball1,
        // Ball2 and Score. Score is always at texts.Length - 1.
        Text[] texts = new Text[index == 4 ? 4 : 3];
        for (int i = 0; i < texts.Length - 1; i++) texts[i] = Label("Ball" + (i + 1), frame);
        texts[texts.Length - 1] = Label("Score", frame);
        return texts;
    }

    static Image Block(GameObject frame)
    {
        Image block = Picture("Block", frame);
        // Block starts disabled in every frame that has one.
        block.enabled = false;
        return block;
    }

    static VSPlayerScoreItem[] VsFrames(GameObject row, bool isVSPlayer)
    {
        VSPlayerScoreItem[] items = new VSPlayerScoreItem[5];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Make<VSPlayerScoreItem>("Frame" + (i + 1), row);
            items[i].index = i;
            items[i].scoreTexts = FrameTexts(items[i].gameObject, i);
            items[i].block = Block(items[i].gameObject);
            items[i].isVSPlayer = isVSPlayer;
        }
        return items;
    }

    /// <summary>
    /// LAN frames get no Block image, unlike VsFrames and the single player frames.
    /// </summary>
    static MultiPlayerScoreItem[] LanFrames(GameObject row, bool isServer)
    {
        MultiPlayerScoreItem[] items = new MultiPlayerScoreItem[5];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Make<MultiPlayerScoreItem>("Frame" + (i + 1), row);
            items[i].index = i;
            items[i].scoreTexts = FrameTexts(items[i].gameObject, i);
            items[i].isServer = isServer;
        }
        return items;
    }

    /// <summary>The match result panel that VSPlayerManage and MultiPlayerManage fill in.</summary>
    static GameObject GameOver(GameObject canvas)
    {
        GameObject over = Make("GameOver", canvas, false);
        GameObject title = Make("TitleBg", over);
        // TitleBg carries a Gradient component alongside its Title label.
        title.AddComponent<Gradient>();
        Label("Title", title);
        Picture("WinOrLose", over);
        GameObject scores = Make("Socres", over);
        // The server and client blocks share one layout: Icon, Name, Score/TotalScore, Time, and a
        // Winner label that starts inactive.
        foreach (string side in new[] { "ServerScore", "ClientScore" })
        {
            GameObject score = Make(side, scores);
            Picture("Icon", score);
            Label("Name", score);
            Label("TotalScore", Make("Score", score));
            Label("Time", score);
            Label("Winner", score, "Winner").gameObject.SetActive(false);
        }
        GameObject money = Make("Money", over);
        Label("Text", Make("Coins", money));
        Label("Text", Make("Jewel", money));
        GameObject championships = Make("ChampionshipsBg", over, false);
        Label("Level", Make("BattleLevel", championships));
        // BuildVs finds this object by name and keeps it as coinsPlane.
        Make("CoinsPlane", over);
        return over;
    }
}
