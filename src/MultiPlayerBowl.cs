/*
 * Checks in each physics step whether this pin has tipped, and counts it once. While
 * MultiPlayerManage.isBottleActivity is set and isScore is not, a tilt past the threshold sets
 * isScore and adds one to clientTempScore or serverTempSocre on the matching instance. It then
 * appends the index to GlobalVariable.downBottleList and raises BottleDown with the index.
 */
using UnityEngine;

/// <summary>
/// 保龄球组件
/// </summary>
public class MultiPlayerBowl : MonoBehaviour
{
    public int index=0;

   public bool isScore=false;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (MultiPlayerManage.Instance.isBottleActivity)
        {
            if (!isScore)
            {
                // Compares raw quaternion components, not angles: 0.3 equals sin(θ/2), so a tilt
                // about x or z alone of roughly 35 degrees counts as down.
                if (Mathf.Abs(transform.localRotation.x) > 0.3f || Mathf.Abs(transform.localRotation.z) > 0.3f)
                {
                    isScore = true;
                    if (GlobalVariable.lanPlayerCurrentIndex == 2)
                    {
                        //当前身份标识是服务器客户端和当前标识一致
                        if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
                        {
                            MultiPlayerManage.Instance.clientTempScore++;
                        }
                    }else
                    {
                        if (GlobalVariable.lanPlayerCurrentIndex == GlobalVariable.lanPlayerIndex)
                        {
                            MultiPlayerManage.Instance.serverTempSocre++;
                        }
                    }
                    GlobalVariable.downBottleList.Add(index);
                    EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown, index);
                }
            }
        }
    }
}
