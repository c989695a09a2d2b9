/*
 * Keeps a set of bottles in place between rounds. Awake records each bottle's local position.
 * While the component is enabled, BottleClear hides every bottle whose Bowl is scored, and
 * BottleReset moves each unscored bottle back to its recorded position with zero rotation.
 */
using UnityEngine;

public class BottleManage : MonoBehaviour
{
    public GameObject[] bottles;

    private Vector3[] bottlesDefaultVector;
    private Vector3 defaultRotation = Vector3.zero;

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
    private void Init()
    {
        // Positions are stored by index, so they stay paired with the bottles only if the bottles
        // array is not reordered after Awake.
        bottlesDefaultVector = new Vector3[bottles.Length];
        for (int i =0;i<bottles.Length;i++)
        {
            bottlesDefaultVector[i] = bottles[i].transform.localPosition;
        }
    }

    private void ClearDownBottle(object data)
    {
        foreach(GameObject a in bottles)
        {
            if(a.GetComponent<Bowl>().isScore == true)
            {
                a.SetActive(false);
            }
        }
    }
    private void ResetSurplus(object data)
    {
        
        for(int i=0;i< bottles.Length;i++)
        {
            if (bottles[i].GetComponent<Bowl>().isScore == false)
            {
                bottles[i].transform.localPosition = bottlesDefaultVector[i];
                // Rotation goes back to identity, not to the bottle's starting rotation.
                bottles[i].transform.localRotation = Quaternion.Euler(defaultRotation);
            }
        }
       
    }
}
