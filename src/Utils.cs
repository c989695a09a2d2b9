/*
 * Static helpers for money and time text, list shuffling, per-level experience and formatted
 * logging.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utils : MonoBehaviour {
    public static string MoneyFormat( int money) {
        // Amounts of 10000 or more are shown in thousands, truncated: 12345 becomes 12K, while
        // 9999 stays 9999.
        if (money >= 10000) {
            return (money / 1000) + "K";
        } else {
            return money.ToString();
        }
    }

    public static string GetFormatTime(float playingTime) {
        int minute = Mathf.FloorToInt(playingTime / 60);
        int second = Mathf.FloorToInt(playingTime - minute* 60);
        // Pads both parts to two digits: 125.7 seconds gives 2 and 5, so 02:05.
        return (minute < 10 ? "0" : string.Empty) + minute + ":" + (second < 10 ? "0" : string.Empty) + second;
    }

    public static List<T> GetRandomList<T>(List<T> inputList) {
        T[] cloneArray = new T[inputList.Count];
        inputList.CopyTo(cloneArray);
        List<T> cacheList = new List<T>();
        cacheList.AddRange(cloneArray);
        List<T> list = new List<T>();
        System.Random rd = new System.Random(System.DateTime.Now.Millisecond);
        // Each pass picks a random remaining item and moves it to the result, so the input list is
        // left unchanged.
        while (cacheList.Count > 0) {
            int index = rd.Next(0, cacheList.Count);
            T item = cacheList[index];
            cacheList.Remove(item);
            list.Add(item);
        }
        return list;
    }

    public static int GetNextLevelExp(int level) {
        if (level == 1) {
            return 30;
        }
        int result = 30;
        // Sums 30 plus rounded 30·1.2^(i−1) for i from level down to 2, so level 2 gives 30 + 36 =
        // 66.
        for (int i = level ; i > 1; i--) {
            result += Mathf.RoundToInt(30 * Mathf.Pow(1.2f,i - 1));
        }
        return result;
    }

    public static void Log(string str, params object[] msg) {
        Debug.LogFormat(str,msg);
    }

    public static void LogWarning(string str, params object[] msg) {
        Debug.LogWarningFormat(str, msg);
    }

    public static void LogError(string str, params object[] msg ) {
        Debug.LogErrorFormat(str, msg);
    }
}
