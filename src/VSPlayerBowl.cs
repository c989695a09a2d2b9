using DG.Tweening;
using UnityEngine;

public class VSPlayerBowl : MonoBehaviour
{
    /// <summary>
    /// 索引  从大到小  从0开始
    /// </summary>
    public int index;
    public bool isScore = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        if (!isScore)
        {
            // Reads raw quaternion components, not angles: a tilt of about 35 degrees about x or z
            // pushes the component past 0.3.
            if (Mathf.Abs(transform.localRotation.x) > 0.3f || Mathf.Abs(transform.localRotation.z) > 0.3f)
            {
                // Set before scoring so each pin adds one point at most until something clears the
                // flag.
                isScore = true;
                if(GlobalVariable.VSPlayerBattleIndex == 1)
                    VSPlayerManage.Instance.player1TempScore++;
                else
                    VSPlayerManage.Instance.player2TempSocre++; 
                EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown, index);
            }
        }
    }
}
