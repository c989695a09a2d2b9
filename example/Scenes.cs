/*
 * Holds the state that outlives a scene load. Register maps scene numbers 0 to 3 to the builders
 * in LobbyScene and PlayScenes. Every builder calls KeepOnce first; the static dataInit field
 * tells it whether the kept objects still exist, and it sets Config with tables filled in code.
 * GamePool and Arenas make the prefabs that the play scenes spawn or copy.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using static SceneKit;

/// <summary>
/// The scene table, the objects that live across scenes, the product tables and the game pool.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Only KeepOnce's guard reads this field, and it stands for the whole set of kept objects.
    /// </summary>
    static GameObject dataInit;

    /// <summary>The kept ProductConfig; its tables are readable while a scene is built, before it wakes.</summary>
    public static ProductConfig Config { get; private set; }

    public static void Register()
    {
        HostLoop.RegisterScene(0, LobbyScene.Build);
        HostLoop.RegisterScene(1, PlayScenes.BuildSinglePlayer);
        HostLoop.RegisterScene(2, PlayScenes.BuildLan);
        HostLoop.RegisterScene(3, PlayScenes.BuildVs);
    }

    /// <summary>
    /// Makes the objects that live across scenes unless they still exist; HostLoop.Reset destroys
    /// them too. DataInit and ProductConfig come first, so that they wake before the rest.
    /// </summary>
    public static void KeepOnce()
    {
        // Unity's overloaded == makes a destroyed object compare equal to null, so once the kept
        // objects are destroyed this check lets KeepOnce build them again.
        if (dataInit != null) return;
        dataInit = Make("DataInit");
        dataInit.AddComponent<DataInit>();
        Keep(dataInit);
        // Tables fills the lists before the object is kept and Config is assigned here, so
        // LobbyScene can read them as soon as KeepOnce returns.
        Config = Tables(Make<ProductConfig>("ProductConfig"));
        Keep(Config.gameObject);
        // Keep returns its argument, which lets the component be added in the same expression.
        Keep(Make("TimeManage")).AddComponent<TimeManage>();
        Keep(Make("TimerManager")).AddComponent<TimerManager>();
        Keep(Make("Loom")).AddComponent<Loom>();
        Keep(Sounds(Make<SoundManage>("SoundManage")).gameObject);
    }

    static GameObject Keep(GameObject go)
    {
        Object.DontDestroyOnLoad(go);
        return go;
    }

    static SoundManage Sounds(SoundManage sound)
    {
        sound.lobbyBGM = Clip("LobbyBGM");
        sound.gameBGM = Clip("GameBGM");
        sound.btnClick = Clip("BtnClick");
        sound.btnBack = Clip("BtnBack");
        sound.noMoney = Clip("NoMoney");
        sound.clapHand = Clip("ClapHand");
        sound.resultWin = Clip("ResultWin");
        sound.resultLose = Clip("ResultLose");
        sound.rollBall = Clip("RollBall");
        sound.bowlHitFront = Clip("BowlHitFront");
        sound.bowlHitBack = Clip("BowlHitBack");
        sound.smallCoins = Clip("SmallCoins");
        sound.matchingSuccess = Clip("MatchingSuccess");
        sound.matchingBattle = Clip("MatchingBattle");
        sound.checkIn = Clip("CheckIn");
        return sound;
    }

    static AudioClip Clip(string name)
    {
        // Each clip carries only its name.
        return new AudioClip { name = name };
    }

    /// <summary>
    /// CheckInDialog hands out ball 4 and pin 2 for the check-in days, so those are the CHECKIN
    /// entries. The first arena is free, so a new player can play it.
    /// </summary>
    static ProductConfig Tables(ProductConfig config)
    {
        // Order matters here. Index 4 in this list and index 2 in _pins are the check-in rewards,
        // and LobbyScene labels BALL and PIN days Agate Ball and Illusion Pin to match.
        config._balls = new List<ProductConfig.BallProperty>
        {
            Ball("Classic Ball", 0f, UnlockType.COINS, 0),
            Ball("Fire Ball", 0.1f, UnlockType.COINS, 2000),
            Ball("Ice Ball", 0.2f, UnlockType.GEMS, 50),
            Ball("Thunder Ball", 0.3f, UnlockType.GEMS, 120),
            Ball("Agate Ball", 0.25f, UnlockType.CHECKIN, 0),
        };
        config._pins = new List<ProductConfig.PinProperty>
        {
            new ProductConfig.PinProperty { pinName = "Classic Pin", coinsBuff = 0f, unlockType = UnlockType.COINS, unlockPrice = 0 },
            new ProductConfig.PinProperty { pinName = "Gold Pin", coinsBuff = 0.1f, unlockType = UnlockType.COINS, unlockPrice = 300 },
            new ProductConfig.PinProperty { pinName = "Illusion Pin", coinsBuff = 0.2f, unlockType = UnlockType.CHECKIN, unlockPrice = 0 },
            new ProductConfig.PinProperty { pinName = "Crystal Pin", coinsBuff = 0.3f, unlockType = UnlockType.GEMS, unlockPrice = 80 },
        };
        config._lanes = new List<ProductConfig.LaneProperty>
        {
            new ProductConfig.LaneProperty { laneName = "Wood Lane", coinsBuff = 0f, unlockType = UnlockType.COINS, unlockPrice = 0 },
            new ProductConfig.LaneProperty { laneName = "Marble Lane", coinsBuff = 1.2f, unlockType = UnlockType.COINS, unlockPrice = 5000 },
            new ProductConfig.LaneProperty { laneName = "Neon Lane", coinsBuff = 1.5f, unlockType = UnlockType.GEMS, unlockPrice = 100 },
        };
        config._gems = new List<ProductConfig.GemPropertry>
        {
            new ProductConfig.GemPropertry { gemsId = "gems_100", gemsNum = 100, gemsPrice = 0.99f },
            new ProductConfig.GemPropertry { gemsId = "gems_550", gemsNum = 550, gemsPrice = 4.99f },
            new ProductConfig.GemPropertry { gemsId = "gems_1200", gemsNum = 1200, gemsPrice = 9.99f },
        };
        config._coins = new List<ProductConfig.CoinPropertry>
        {
            new ProductConfig.CoinPropertry { coinsNum = 1000, gemPrice = 10 },
            new ProductConfig.CoinPropertry { coinsNum = 5500, gemPrice = 50 },
            new ProductConfig.CoinPropertry { coinsNum = 12000, gemPrice = 100 },
        };
        // Seven days, so the lobby builds Day1 to Day7. The PIN reward falls on day 3 and the BALL
        // reward on day 7, each with count 1 and CHECKIN as its type.
        config._logins = new List<ProductConfig.LoginProperty>
        {
            Day(RewardType.MONEY, UnlockType.COINS, 500),
            Day(RewardType.MONEY, UnlockType.GEMS, 10),
            Day(RewardType.PIN, UnlockType.CHECKIN, 1),
            Day(RewardType.MONEY, UnlockType.COINS, 1000),
            Day(RewardType.MONEY, UnlockType.GEMS, 20),
            Day(RewardType.MONEY, UnlockType.COINS, 2000),
            Day(RewardType.BALL, UnlockType.CHECKIN, 1),
        };
        // Three arenas, the same number Arenas builds. Beginner's entry fee of 0 is what makes the
        // lobby show Free.
        config._scenes = new List<ProductConfig.SceneProperty>
        {
            new ProductConfig.SceneProperty { sceneName = "Beginner", prizeNum = 200, entryFee = 0, onlinePerson = 386 },
            new ProductConfig.SceneProperty { sceneName = "Classic", prizeNum = 1000, entryFee = 500, onlinePerson = 574 },
            new ProductConfig.SceneProperty { sceneName = "Master", prizeNum = 5000, entryFee = 2500, onlinePerson = 121 },
        };
        return config;
    }

    /// <summary>
    /// Every ball gets speed and strength "5" as strings and an empty effect name; only the name,
    /// buff, unlock type and price vary.
    /// </summary>
    static ProductConfig.BallProperty Ball(string name, float coinsBuff, UnlockType unlock, int price)
    {
        return new ProductConfig.BallProperty
        {
            ballName = name, ballSpeed = "5", ballStrong = "5", coinsBuff = coinsBuff,
            unlockType = unlock, unlockPrice = price, effectName = string.Empty
        };
    }

    static ProductConfig.LoginProperty Day(RewardType reward, UnlockType type, int num)
    {
        return new ProductConfig.LoginProperty { reward = reward, rewardType = type, rewardNum = num };
    }

    /// <summary>The pool of scenes 1 to 3 with the balls, pin racks and shadow they spawn.</summary>
    public static SpawnPool GamePool()
    {
        // Each play scene calls this after KeepOnce, so every one gets all seven prefabs: a ball
        // and a rack for VS, for LAN and for single player, plus the shadow.
        SpawnPool pool = PoolManager.Pools.Create("GamePool");

        GameObject bowlVs = Prefab("BowlVS");
        bowlVs.AddComponent<Rigidbody>();
        bowlVs.AddComponent<MeshRenderer>();
        // Only the VS ball is given its own transform as ballTrans.
        bowlVs.AddComponent<VSPlayerBallController>().ballTrans = bowlVs.transform;
        pool.AddPrefab(bowlVs);

        GameObject bottleVs = Prefab("BottleVS");
        // The callback sets each pin's index to its position i. The LAN and single player racks
        // below use the same callback with their own pin types.
        bottleVs.AddComponent<VSPlayerBowlManage>().bottles = Pins<VSPlayerBowl>(bottleVs, (pin, i) => pin.index = i);
        pool.AddPrefab(bottleVs);

        GameObject bowlLan = Prefab("BowlLan");
        bowlLan.AddComponent<Rigidbody>();
        bowlLan.AddComponent<MeshRenderer>();
        bowlLan.AddComponent<MultiPlayerBallController>();
        pool.AddPrefab(bowlLan);

        GameObject bottleLan = Prefab("BottleLan");
        bottleLan.AddComponent<MultiPlayerBottleManage>().bottles = Pins<MultiPlayerBowl>(bottleLan, (pin, i) => pin.index = i);
        pool.AddPrefab(bottleLan);

        GameObject bowl = Prefab("Bowl");
        bowl.AddComponent<Rigidbody>();
        bowl.AddComponent<BallController>();
        pool.AddPrefab(bowl);

        GameObject bottle = Prefab("Bottle");
        bottle.AddComponent<BottleManage>().bottles = Pins<Bowl>(bottle, (pin, i) => pin.index = i);
        pool.AddPrefab(bottle);

        GameObject shadow = Prefab("BallShadow");
        shadow.AddComponent<MeshRenderer>();
        pool.AddPrefab(shadow);
        return pool;
    }

    /// <summary>The three arenas' lanes, which the match managers copy by GlobalVariable.lanSceneIndex.</summary>
    public static GameObject[] Arenas()
    {
        GameObject[] arenas = new GameObject[3];
        for (int i = 0; i < arenas.Length; i++)
        {
            arenas[i] = Prefab("Arena" + (i + 1));
            // All three lanes sit at the same spot, z 16.2, and each Lane child takes its material
            // by arena: Lane1, Lane2 or Lane3.
            At(arenas[i], 0, 0, 16.2f);
            Make<MeshRenderer>("Lane", arenas[i]).material = Paint("Lane" + (i + 1));
        }
        return arenas;
    }
}
