/*
 * Holds one frame's ball scores and the frame total on a scorecard. The last text field shows the
 * total, and the others show single balls. SetScore stores a ball and re-sums the frame, ShowScore
 * writes marks, and UpdateScore adds strike or spare bonus balls read from the following items in
 * GameManage.Instance.scoreItems.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItem : MonoBehaviour {
	//在总体中所占的
	public int index;
	public Text[] scoreTexts;
	public int allScore;
	public int _allTempScore;
	public Score[] scores;
	public Image block;
	public bool isStrike = false;
	public bool isSpare = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Init(){
		// Must run before SetScore or ShowScore, which index into this array.
		scores = new Score[scoreTexts.Length - 1];
	}

	public void SetScore(int _index,int score){
		print("_index==>"+_index);
		scores [_index] = new Score (score);
		print ("第" + index + "轮: " + _index + "球： 分数" + score);

		_allTempScore = 0;
		foreach (Score s in scores) {
			if (s != null) {
				_allTempScore += s.Value;
			}
		}
	}
	public void ShowBlock(bool isShow){
		block.enabled = isShow;
	}

	public void ShowScore(){
		for (int i=0; i < scoreTexts.Length - 1; i++) {
			if(scores[i]!=null){
				scoreTexts[i].text=scores[i].Value.ToString();
				if (isStrike == true) {
					scoreTexts[0].text ="X";
				}
				if (isSpare == true) {
					scoreTexts[1].text="/";
				}
				// Any single ball of 10 is shown as X.
				if(scoreTexts[i].text=="10"){
					scoreTexts[i].text="X";
				}
			}else{
				scoreTexts[i].text=string.Empty;
			}
		}
	}
	public void UpdateScore(){
		allScore = _allTempScore;
		int nextCount = 0;
		// The index+1 lookup needs index below 4, so the item at 4 gets no strike bonus.
		if (isStrike == true && index<4) {
			foreach (Score s in GameManage.Instance.scoreItems[index+1].scores) {
				if (s != null) {
					allScore+=s.Value;
					nextCount++;
					if (nextCount == 2) {
						break;
					}
				}else if(index<3){
					//下一项的sore为null，那么遍历第三项的第一项
					if(GameManage.Instance.scoreItems[index+2].scores[0]!=null){
						allScore+=GameManage.Instance.scoreItems[index+2].scores[0].Value;
						nextCount++;
						break;
					}
				}
			}
		}
		if (isSpare == true) {
			if(index<4){
				if(GameManage.Instance.scoreItems[index+1].scores[0]!=null ){
					allScore+=GameManage.Instance.scoreItems[index+1].scores[0].Value;
					nextCount++;
				}
			}else if(index==4){
				print ("第5个！！");
			}
		}
		// A zero total leaves the total text unchanged.
		if (allScore != 0) {
			scoreTexts[scoreTexts.Length-1].text=allScore.ToString();
		}
	}
}
