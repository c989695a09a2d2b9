/*
 * Detects once per pin that it has tipped over during physics steps, then adds one to the pending
 * score and raises BottleDown with its own index.
 */
using UnityEngine;

public class Bowl : MonoBehaviour {
	public int index;
	public bool isScore=false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void FixedUpdate(){
		if(isScore==false){

			// These are quaternion components of the local rotation, not angles in degrees.
			if(Mathf.Abs(this.transform.localRotation.x)>0.3f
			   ||Mathf.Abs(this.transform.localRotation.z)>0.3f){

				isScore=true;
				GameManage.Instance.tempScore++;
				
				EventsManage.GetInstance().TriggerEvent(EventsKey.BottleDown,index);
			}
		}
	}
	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == "Ball") {
		}
	}
}
