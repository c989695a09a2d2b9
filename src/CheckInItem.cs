/*
 * Drives one day cell of a check-in grid. The cell takes its index from its GameObject name, shows
 * that day's reward from ProductConfig.logins, and turns on its highlight or block by comparing
 * that index with GlobalVariable.currentLoginDays. It redraws whenever the RefreshLogin event
 * fires while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CheckInItem : MonoBehaviour
{

    private Text rewardText;
    private GameObject block;
    private GameObject choose;
    private int index;

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshLogin, RefreshLogin);
    }
    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshLogin, RefreshLogin);
    }

    void Awake()
    {
        // A cell named "Day3" gets index 2; if the rest of the name is not a number, int.Parse
        // throws.
        index = int.Parse(gameObject.name.Replace("Day", string.Empty)) - 1;
        rewardText = transform.Find("Desc").GetComponent<Text>();
        block = transform.Find("Blcok").gameObject;
        choose = transform.Find("Choose").gameObject;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    void Init()
    {
        // For CHECKIN rewards the description text is left as it is.
        if(ProductConfig.logins[index].rewardType != UnlockType.CHECKIN)
        {
            rewardText.text = "+" + ProductConfig.logins[index].rewardNum;
        }

        RefreshStatus();
    }

    void RefreshStatus()
    {
        // Compares GameDataManger.GetLoginDays() with today's day of the year; nothing here ever
        // switches block off.
        if(DateTime.Now.DayOfYear != GameDataManger.GetLoginDays())
        {
            if(GlobalVariable.currentLoginDays == index)
            {
                choose.SetActive(true);
            }
            else if(GlobalVariable.currentLoginDays > index)
            {
                block.SetActive(true);
            }
        }
        else
        {
            // If currentLoginDays is 3, the cells Day1 to Day3 are blocked and lose their
            // highlight.
            if (GlobalVariable.currentLoginDays > index)
            {
                block.SetActive(true);
                choose.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The event data is ignored.
    /// </summary>
    void RefreshLogin(object data)
    {
        RefreshStatus();
    }
}
