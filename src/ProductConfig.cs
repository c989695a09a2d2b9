/*
 * Exposes shop, reward and scene tables as static lists. The tables are filled in the Unity
 * inspector on the instance fields. Awake copies each one into its static twin, so other code can
 * read ProductConfig.balls and the rest without a reference. The statics stay null until that
 * Awake has run. The nested Serializable classes each define one row of a table.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductConfig : MonoBehaviour {

    public static List<BallProperty> balls;
    public List<BallProperty> _balls;
    public static List<PinProperty> pins;
    public List<PinProperty> _pins;
    public static List<LaneProperty> lanes;
    public List<LaneProperty> _lanes;
    public static List<GemPropertry> gems;
    public List<GemPropertry> _gems;
    public static List<CoinPropertry> coins;
    public List<CoinPropertry> _coins;
    public static List<LoginProperty> logins;
    public List<LoginProperty> _logins;
    public static List<SceneProperty> scenes;
    public List<SceneProperty> _scenes;

    void Awake()
    {
        balls = _balls;
        pins = _pins;
        lanes = _lanes;
        gems = _gems;
        coins = _coins;
        logins = _logins;
        scenes = _scenes;
    }



    [System.Serializable]
    public class BallProperty
    {
        public string ballName;//保龄球的名称
        public string ballSpeed;//保龄球的速度
        public string ballStrong;//保龄球的力量
        /// <summary>
        /// Fractional bonus: 0.5 adds half again to a won prize.
        /// </summary>
        public float coinsBuff;//球的增益
        public UnlockType unlockType;
        public int unlockPrice;
        public string effectName;
    }


    [System.Serializable]
    public class PinProperty
    {
        public string pinName;
        /// <summary>
        /// BattleResultDialog applies this value to experience, not coins.
        /// </summary>
        public float coinsBuff;
        public UnlockType unlockType;
        public int unlockPrice;
    }

    [System.Serializable]
    public class LaneProperty
    {
        public string laneName;
        /// <summary>
        /// Applied to half the prize when the player loses.
        /// </summary>
        public float coinsBuff;
        public UnlockType unlockType;
        public int unlockPrice;
    }

    [System.Serializable]
    public class GemPropertry
    {
        public string gemsId;
        public int gemsNum;
        public float gemsPrice;
    }

    [System.Serializable]
    public class CoinPropertry
    {
        public int coinsNum;
        public int gemPrice;
    }

    [System.Serializable]
    public class LoginProperty
    {
        /// <summary>
        /// The reward's category is in reward. rewardType names the currency, or, for items, must
        /// be CHECKIN for CheckInDialog to grant it.
        /// </summary>
        public UnlockType rewardType;
        public RewardType reward;
        public int rewardNum;
    }

    [System.Serializable]
    public class SceneProperty
    {
        public string sceneName;
        public int prizeNum;
        public int entryFee;
        public int onlinePerson;
    }
}
