/*
 * Keeps one persistent instance that counts down a shared reward timer from 180 seconds. Once the
 * timer runs out, it switches to free reward.
 */
using UnityEngine;

public class TimeManage : MonoBehaviour {
	public static TimeManage Instance;

	void Awake(){
		if (Instance == null) {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			//初始化游戏时间
			GlobalVariable.rewardTime=180;
		}else if(Instance!=this){
			Destroy(this.gameObject);
		}
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (GlobalVariable.isFreeReward == true) {
			return;
		}
		// Unscaled time keeps the countdown in real seconds, whatever the time scale.
		GlobalVariable.rewardTime -= Time.unscaledDeltaTime;
		if (GlobalVariable.rewardTime < 0) 
		{
			GlobalVariable.isFreeReward = true;
			//有效时间限制为0
			GlobalVariable.rewardTime = 0;
		}
	}
}
