using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Pop-up hint image driven by the ShowTips event, subscribed only while enabled.
/// </summary>
public class GameTips : MonoBehaviour {
	public Sprite strike;
	public Sprite sharp;
	public Sprite letSharp;
	public Sprite letGo;

	private Image tips;

	void OnEnable(){
		EventsManage.GetInstance().AttachEvent(EventsKey.ShowTips,ShowTips);
	}

	void OnDisable(){
		EventsManage.GetInstance().DetachEvent(EventsKey.ShowTips,ShowTips);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void ShowTips(object data){
		if (tips == null) {
			tips = GetComponent<Image> ();
		}
		// Unknown keys keep the previous sprite but still replay the pop-up.
		switch (data.ToString()) {
		case "strike":
			tips.sprite = strike;
			break;
		case "sharp":
			tips.sprite = sharp;
			break;
		case "letSharp":
			tips.sprite = letSharp;
			break;
		case "letGo":
			tips.sprite=letGo;
			break;
		default:
			
			break;
		}
		tips.SetNativeSize ();
		// Grows to full size in a quarter second, holds one second, then hides instantly; an
		// earlier tip's pending hide is dropped.
		tips.transform.DOKill();
		tips.transform.DOScale(1,0.25f).OnComplete(()=>{
			tips.transform.DOScale(0,0).SetDelay(1.0f);
		});
	}
}
