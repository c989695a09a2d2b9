/*
 * Keeps the bottles in a rack and records each one's local start position in Awake. It then hides
 * fallen bottles on the BottleClear event, and puts standing ones back upright on the BottleReset
 * event. It subscribes in OnEnable and unsubscribes in OnDisable, so it only reacts while active.
 * It also reports how many bottles stand and the highest standing index.
 */
using UnityEngine;

public class VSPlayerBowlManage : MonoBehaviour
{
    [Tooltip("保龄球数组 从大到小排列")]
    public GameObject[] bottles;
    private Vector3[] bottlesDefaultVector;//撞击一次重置的位置

    Vector3 defaultRotation = Vector3.zero;

    private void Awake()
    {
        Init();
    }

    private void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    private void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    private void Start()
    {
    }

    private void Update()
    {

    }

    void Init()
    {
        bottlesDefaultVector = new Vector3[bottles.Length];
        for (int i = 0; i < bottles.Length; i++)
        {
            // Local positions, as ResetSurplus writes them back, wherever the rack stands.
            bottlesDefaultVector[i] = bottles[i].transform.localPosition;
        }
    }

    void ClearDownBottle(object data)
    {
        // A bottle counts as fallen once its VSPlayerBowl sets isScore, which happens when its
        // local rotation x or z passes 0.3.
        foreach (var item in bottles)
        {
            if (item.GetComponent<VSPlayerBowl>().isScore)
            {
                item.SetActive(false);
            }
        }
    }

    void ResetSurplus(object data)
    {
        for (int i = 0; i < bottles.Length; i++)
        {
            // Only standing bottles move back to their start spot and rotation; fallen ones are
            // left where they lie.
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                bottles[i].transform.localPosition = bottlesDefaultVector[i];
                bottles[i].transform.localRotation = Quaternion.Euler(defaultRotation);
            }
        }
    }

    /// <summary>
    /// 获取还未撞倒的保龄球的最大索引
    /// </summary>
    /// <returns></returns>
    public int GetUnDownBottle()
    {
        int maxIndex = 0;
        // Counts down from a fixed 9, so bottles needs at least ten entries. If all are down it
        // returns 0, the same as when only bottle 0 stands.
        for (int i = 9; i > -1; i--)
        {
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                maxIndex = i;
                break;
            }
        }
        return maxIndex;
    }

    public int GetUnDownBottleNumber()
    {
        int count = 0;
        for (int i = 0; i < bottles.Length; i++)
        {
            if (!bottles[i].GetComponent<VSPlayerBowl>().isScore)
            {
                count++;
            }
        }
        return count;
    }
}
