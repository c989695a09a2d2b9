/*
 * Drives one pin entry in a shop list: it shows the pin's name, bonus text and price from
 * ProductConfig.pins, and its Get and Use buttons unlock or select that pin. Awake derives the
 * entry's index from the GameObject name and caches the child widgets, and Start fills them once.
 * Every purchase or selection raises RefreshPinStatus, so all enabled entries redraw their buttons
 * through RefreshPin. The selected pin is held in GlobalVariable.currentPlayer.playerPinIndex and
 * saved with GameDataManger.SetPlayerInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinItem : MonoBehaviour
{
    public Sprite coins;
    public Sprite gems;

    private Text pinName;
    private Text pinDesc;
    private Text pinPrice;
    private Image icon;

    private GameObject get;
    private GameObject use;
    private GameObject choose;
    private int index;

    /// <summary>
    /// Subscribing only while enabled means hidden entries skip refreshes. OnDisable must detach
    /// the same handler so a disabled entry is not called.
    /// </summary>
    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.RefreshPinStatus, RefreshPin);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.RefreshPinStatus, RefreshPin);
    }

    void Awake()
    {
        // The name carries a one-based number, so "PanItem3" gives index 2. A name that does not
        // match that pattern makes int.Parse throw.
        index = int.Parse(gameObject.name.Replace("PanItem", string.Empty)) - 1;
        pinName = transform.Find("Title").Find("Name").GetComponent<Text>();
        pinDesc = transform.Find("Desc").GetComponent<Text>();
        pinPrice = transform.Find("Get").Find("Bg").Find("Text").GetComponent<Text>();
        icon = transform.Find("Get").Find("Bg").Find("Icon").GetComponent<Image>();
        get = transform.Find("Get").gameObject;
        use = transform.Find("Use").gameObject;
        choose = transform.Find("Choose").gameObject;

        // The listeners pass the button objects so that BtnOnClick can branch on their names,
        // "Get" and "Use".
        get.GetComponent<Button>().onClick.AddListener(() =>
        {
            BtnOnClick(get);
        });

        use.GetComponent<Button>().onClick.AddListener(() =>
        {
            BtnOnClick(use);
        });
    }
    

	// Use this for initialization
	void Start () {
        Init();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void BtnOnClick(GameObject btnObject)
    {
        switch(btnObject.name)
        {
            case "Get":
                //金币解锁
                if (ProductConfig.pins[index].unlockType == UnlockType.COINS)
                {
                    if (GlobalVariable.currentPlayer.playerCoins >= ProductConfig.pins[index].unlockPrice)
                    {
                        SoundManage.Instance.BtnClick();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "CD|" + ProductConfig.pins[index].unlockPrice);
                        GameDataManger.SetPinStatus(index, new PinModel(PinStatus.UNLOCK));

                        //选中
                        GlobalVariable.currentPlayer.playerPinIndex = index;
                        //保存数据
                        GameDataManger.SetPlayerInfo();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPinStatus, null);
                    }
                    else
                    {
                        //金币不足
                        SoundManage.Instance.NoMoney();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of coins");
                    }
                }
                //钻石解锁
                else if(ProductConfig.pins[index].unlockType == UnlockType.GEMS)
                {
                    if(GlobalVariable.currentPlayer.playerJewel >= ProductConfig.pins[index].unlockPrice)
                    {
                        SoundManage.Instance.BtnClick();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMoneyTips, "JD|" + ProductConfig.pins[index].unlockPrice);
                        GameDataManger.SetPinStatus(index, new PinModel(PinStatus.UNLOCK));

                        //选中
                        GlobalVariable.currentPlayer.playerPinIndex = index;
                        //保存数据
                        GameDataManger.SetPlayerInfo();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPinStatus, null);
                    }
                    else
                    {
                        //钻石不足
                        SoundManage.Instance.NoMoney();
                        EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "Lack of gems");
                    }
                }
                //签到解锁，目前不支持点击解锁
                else
                {
                    //提示通过签到解锁
                    SoundManage.Instance.NoMoney();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.GameMessgae, "By check-in get");
                }
                break;
            // Use only appears on unlocked pins that are not selected, so selecting just changes
            // the index, saves and refreshes.
            case "Use":
                SoundManage.Instance.BtnClick();
                //选中
                GlobalVariable.currentPlayer.playerPinIndex = index;
                //保存数据
                GameDataManger.SetPlayerInfo();
                EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPinStatus, null);
                break;
        }
    }

    void Init()
    {
        pinName.text = ProductConfig.pins[index].pinName;
        // The prefab text is a template with '&' standing for the percent bonus, so a coinsBuff of
        // 0.25 shows 25, and a zero buff clears the text. This runs once from Start, so the
        // template is filled only once.
        pinDesc.text = ProductConfig.pins[index].coinsBuff == 0f ? string.Empty : pinDesc.text.Replace("&", (ProductConfig.pins[index].coinsBuff * 100f).ToString());
        // Get is shown only while the pin is locked. Use and Choose below are mutually exclusive
        // and are both hidden while locked.
        get.SetActive(GameDataManger.GetPinStatus(index).status == PinStatus.LOCK ? true : false);
        //解锁了状态
        if (GameDataManger.GetPinStatus(index).status != PinStatus.LOCK)
        {
            //选中中
            if (GlobalVariable.currentPlayer.playerPinIndex == index)
            {
                use.SetActive(false);
                choose.SetActive(true);
            }
            else
            {
                use.SetActive(true);
                choose.SetActive(false);
            }
        }
        else
        {
            use.SetActive(false);
            choose.SetActive(false);
            if(ProductConfig.pins[index].unlockType == UnlockType.CHECKIN)
            {
                icon.enabled = false;
                // Setting offsetMin to zero moves the label's lower-left edge onto its anchors,
                // since no icon is shown beside it.
                pinPrice.rectTransform.offsetMin = Vector2.zero;
                pinPrice.text = "<color=\"#FF8C00\">Check-in</color>";
            }
            else
            {
                icon.sprite = ProductConfig.pins[index].unlockType == UnlockType.COINS ? coins : gems;
                icon.SetNativeSize();
                pinPrice.text = ProductConfig.pins[index].unlockPrice.ToString();
            }
        }
    }

    /// <summary>
    /// Only unlocked pins are updated here, and locked ones keep what Init set. Get is hidden
    /// because a pin can become unlocked after Init ran. When another pin is picked, the previously
    /// selected entry switches from Choose back to Use.
    /// </summary>
    void InitPinStatus()
    {
        if (GameDataManger.GetPinStatus(index).status != PinStatus.LOCK)
        {
            //选中中
            if (GlobalVariable.currentPlayer.playerPinIndex == index)
            {
                use.SetActive(false);
                get.SetActive(false);
                choose.SetActive(true);
            }
            else
            {
                use.SetActive(true);
                get.SetActive(false);
                choose.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The event payload is ignored, and every trigger in this class passes null.
    /// </summary>
    void RefreshPin(object data)
    {
        InitPinStatus();
    }
}
