/*
 * Shows fallen pins as a row of images, switching each Image in bottleImage between the bottleOn
 * and bottleOff sprites. While enabled, it listens for BottleDown and BottleRestAll through
 * EventsManage. On BottleDown, only the instance whose GlobalVariable.lanPlayerIndex equals
 * lanPlayerCurrentIndex darkens the image and passes the index to GameMgr.SendDownBottle.
 * SyncBottle and SyncBottleByIndex darken images without sending anything, and BottleReset is the
 * only path that lights them again.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 保龄球全部关闭的组件
/// </summary>
public class MultiPlayerBottle : MonoBehaviour {
    public Sprite bottleOff=null;
    public Sprite bottleOn=null;
    public Image[] bottleImage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleDown, BottleDown);
        EventsManage.GetInstance().AttachEvent(EventsKey.BottleRestAll, BottleReset);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleDown, BottleDown);
        EventsManage.GetInstance().DetachEvent(EventsKey.BottleRestAll, BottleReset);
    }

    //同步保龄球背景
    public void SyncBottle(string downBottleInfo)
    {
        // Expects a JSON array of pin indices: for "[0,3]", images 0 and 3 get bottleOff, and an
        // index outside bottleImage throws.
        JsonData downBottleData = JsonMapper.ToObject(downBottleInfo);
        downBottleData.SetJsonType(JsonType.Array);
        for(int i=0;i<downBottleData.Count;i++)
        {
            bottleImage[int.Parse(downBottleData[i].ToString())].sprite = bottleOff;
        }
    }

    public void SyncBottleByIndex(int index) {
        bottleImage[index].sprite = bottleOff;
    }

    //重置保龄球图片
    private void BottleReset(object data)
    {
        foreach(Image bottle in bottleImage)
        {
            bottle.sprite = bottleOn;
        }
    }

    #region  保龄球倒下时的处理
    private void BottleDown(object data)
    {
        //第一轮
        if (GlobalVariable.lanPlayerCurrentIndex == 1)
        {
            //当前身份标识是服务器客户端和当前标识一致
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
            {
                // data is the pin index the event carries, boxed as an int.
                bottleImage[(int)data].sprite = bottleOff;
                //发送服务器保龄球倒下的信息
                Singleton<GameMgr>.instance.SendDownBottle(data.ToString());
            }

        }else
        {
            if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex) { 
            bottleImage[(int)data].sprite = bottleOff;
             Singleton<GameMgr>.instance.SendDownBottle(data.ToString());
            }
        }
    }
    #endregion
    
}
