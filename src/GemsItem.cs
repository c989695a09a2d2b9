/*
 * Shows one gem pack in the shop and starts its purchase. Awake takes the slot from the object's
 * name and wires the Get button, Start fills in amount and price from ProductConfig.gems at that
 * slot, and a click starts the payment.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemsItem : MonoBehaviour {

    private Text gemsNum;
    private Text gemsPrice;
    private GameObject get;
    private int index;

    void Awake () {
        // A name like GemItem3 gives index 2; a name that leaves non-digit text after the replace
        // makes int.Parse throw.
        index = int.Parse(gameObject.name.Replace("GemItem", string.Empty)) - 1;
        gemsNum = transform.Find("Num").GetComponent<Text>();
        gemsPrice = transform.Find("Get").Find("Bg").Find("Text").GetComponent<Text>();
        get = transform.Find("Get").gameObject;
        get.GetComponent<Button>().onClick.AddListener(delegate () { BtnOnClick(get); });


    }
	
    void Start () {
        Init();
    }

    void Update () {
		
	}

    private void Init()
    {
        gemsNum.text ="x"+ Utils.MoneyFormat(ProductConfig.gems[index].gemsNum);
        gemsPrice.text = "$ " + ProductConfig.gems[index].gemsPrice.ToString();

    }

    void BtnOnClick(GameObject btnObject)
    {
        switch(btnObject.name)
        {
                case "Get":
                // The slot is stored globally before paying so it is set when the success callback
                // runs.
                GlobalVariable.iapIndex = index;
                SoundManage.Instance.BtnClick();
                Adunion4Unity.Instance.Pay(index, ProductConfig.gems[index].gemsId);
                AdPayCallback.Instance.SetCallback(EventListener.instance.PurchaseSuccess);
                break;
        }
    }
}
