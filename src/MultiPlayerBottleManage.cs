/*
 * Keeps the pin GameObjects in bottles in step with the round. Awake records every pin's local
 * position. While enabled, BottleClear hides pins whose MultiPlayerBowl has isScore set, and
 * BottleReset returns the standing pins to their recorded position with an upright rotation.
 * SyncDown and SyncReset make the same kind of change to one pin by index: SyncDown marks it
 * scored and hides it, while SyncReset reactivates it, restores it and clears isScore.
 */
using UnityEngine;

/// <summary>
/// 保龄球容器的管理组件
/// </summary>
public class MultiPlayerBottleManage : MonoBehaviour
{
    public GameObject[] bottles;
    private Vector3 defaultRotation = Vector3.zero;
    private Vector3[] bottlesDefaultVector;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void Awake()
    {
        Init();
    }

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleClear, ClearDownBottle);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleReset, ResetSurplus);
    }

    void Init()
    {
        //记录默认的保龄球位置
        bottlesDefaultVector = new Vector3[bottles.Length];
        for (int i = 0; i < bottles.Length; i++)
        {
            // Local positions, as they are restored, wherever the rack stands.
            bottlesDefaultVector[i] = bottles[i].transform.localPosition;
        }
    }


    #region 隐藏当前局数倒下的球

    private void ClearDownBottle(object data)
    {
        foreach(GameObject bottle in bottles)
        {
            // isScore stays set on hidden pins, so ResetSurplus skips them until SyncReset clears
            // the flag.
            if (bottle.GetComponent<MultiPlayerBowl>().isScore)
            {
                bottle.SetActive(false);
            }
        }
    }
    #endregion

    #region 重置上一局没倒下的球到默认位置
    private void ResetSurplus(object data)
    {
        for (int i = 0; i < bottles.Length; i++)
        {
            if (!bottles[i].GetComponent<MultiPlayerBowl>().isScore)
            {
                bottles[i].transform.localPosition = bottlesDefaultVector[i];
                // Only positions were recorded, so every restored pin gets the zero Euler rotation
                // rather than its starting one.
                bottles[i].transform.localRotation = Quaternion.Euler(defaultRotation);
            }
        }
    }

    #region 重置保龄球到默认位置
    public void SyncReset(int index)
    {
        if (!bottles[index].activeInHierarchy)
        {
            bottles[index].SetActive(true);
        }
        bottles[index].transform.localPosition = bottlesDefaultVector[index];
        bottles[index].transform.localRotation = Quaternion.Euler(defaultRotation);
        // Clearing isScore lets MultiPlayerBowl count this pin again when it next tips.
        bottles[index].GetComponent<MultiPlayerBowl>().isScore = false;
    }

    #endregion

    #region 同步保龄球   参数保龄球index
    public void SyncDown(int index)
    {
        bottles[index].GetComponent<MultiPlayerBowl>().isScore=true;
        bottles[index].SetActive(false);
    }
    #endregion
    #endregion
}
