/*
 * Shows and hides two DragonBones hint animations, a floating phone and a hand gesture, through a
 * static instance. Play methods activate the object before starting the clip, and stop methods
 * stop the clip before deactivating it.
 */
using UnityEngine;
using DragonBones;

public class GameHelp : MonoBehaviour {

	public static GameHelp instance;
	public UnityArmatureComponent phoneArmature;
	public UnityArmatureComponent helpArmature;

	void Awake(){
		// A later copy leaves the static reference unchanged but is not destroyed.
		if (instance == null) {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//浮窗
	public void PlayPhoneArmature(){
		phoneArmature.gameObject.SetActive (true);
		DragonAnimManage.GetInstance().PlayAnimation(phoneArmature,"phone",-1);
	}
	//手势
	public void PlayHelpArmature(){
		helpArmature.gameObject.SetActive (true);
		DragonAnimManage.GetInstance().PlayAnimation(helpArmature,"hand",-1);
	}

	public void StopHelpArmature(){
		DragonAnimManage.GetInstance().StopAnimation(helpArmature);
		helpArmature.gameObject.SetActive (false);
	}

	public void StopPhoneArmature(){
		// Only while the phone animation is playing does this also set the physics timestep to
		// 0.005 seconds, so a repeat call leaves the timestep alone.
		if(DragonAnimManage.GetInstance().AnimIsPlaying(phoneArmature)){
			Time.fixedDeltaTime = 0.005f;
			DragonAnimManage.GetInstance().StopAnimation(phoneArmature);
			phoneArmature.gameObject.SetActive (false);
		}
	}

}
