/*
 * Holds one frame's rolls; UpdateScore adds strike and spare bonuses taken from later frames'
 * items on VSPlayerManage. Init must run first, because SetScore and ShowScore index the array it
 * creates. When isVSPlayer is true, bonuses come from player1ScoreItems, otherwise from
 * player2ScoreItems.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One frame of one player's scorecard. The last entry of scoreTexts shows this frame's score with
/// its bonus, which VSPlayerManage adds up into the total, and the others show single rolls. index
/// counts frames from 0, and the bonus lookups below treat 4 as the last frame.
/// </summary>
public class VSPlayerScoreItem : MonoBehaviour
{
    public int index;
    public Text[] scoreTexts;
    public int allScore = 0;
    public int _allTempScore = 0;
    public Image block;
    public Score[] scores;
    public bool isStrike = false;
    public bool isSpare = false;
    public bool isVSPlayer = false;

    // Use this for initialization
    void Start()
    {   

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        // One slot fewer than scoreTexts, because the last text holds the frame total.
        scores = new Score[scoreTexts.Length - 1];
    }

    public void SetScore(int _index,int score)
    {
        // _index must be below scores.Length, or the array access throws.
        scores[_index] = new Score(score);
        print("第"+index+"轮: "+_index+"球： 分数"+score);
        // Summing again from zero lets a roll be overwritten without double counting; empty slots
        // are skipped.
        _allTempScore = 0;
        foreach (Score item in scores)
        {
            if (item != null)
            {
                _allTempScore += item.Value;
            }
        }
    }

    public void ShowBlock(bool isShow)
    {
        block.enabled = isShow;
    }

    public void ShowScore()
    {

        for (int i = 0; i < scoreTexts.Length-1; i++)
        {
            if(scores[i] != null)
            {
                scoreTexts[i].text = scores[i].Value.ToString();

                // The mark overwrites the number just written, so a strike shows X in the first
                // text.
                if (isStrike)
                {
                    scoreTexts[0].text = "X";
                }

                if (isSpare)
                {
                    scoreTexts[1].text = "/";
                }
            }
            else
            {
                scoreTexts[i].text = string.Empty;
            }
           
        }
    }

    public void UpdateScore()
    {
        // Starts from the raw sum that SetScore computed, so repeated calls never stack bonuses.
        allScore = _allTempScore;

        int makeUpNum = 0;
        // Example: a strike in frame 0, then a 10 in frame 1 with its second slot empty, then a 7
        // first in frame 2. The loop adds 10, reaches the null slot and adds frame 2's 7, so the
        // total is 10+10+7=27.
        if (isStrike && index<4)
        {
            Score[] _scores = isVSPlayer ? VSPlayerManage.Instance.player1ScoreItems[index + 1].scores : VSPlayerManage.Instance.player2ScoreItems[index + 1].scores;
            foreach (Score score in _scores)
            {
                if (score != null)
                {
                    allScore += score.Value;
                    makeUpNum++;
                    if (makeUpNum == 2)
                    {
                        break;
                    }
                }
                else if (index < 3)
                {
                    // index < 3 keeps index + 2 within frame 4.
                    if ((isVSPlayer ? VSPlayerManage.Instance.player1ScoreItems[index + 2].scores[0] : VSPlayerManage.Instance.player2ScoreItems[index + 2].scores[0]) != null)
                    {
                        allScore += isVSPlayer ? VSPlayerManage.Instance.player1ScoreItems[index + 2].scores[0].Value : VSPlayerManage.Instance.player2ScoreItems[index + 2].scores[0].Value;
                        makeUpNum++;
                        break;
                    }
                }
            }
        }

        if (isSpare)
        {
            // Example: rolls of 6 and 4, then a first roll of 5 in the next frame, give 10+5=15.
            if (index < 4)
            {
                if ((isVSPlayer ? VSPlayerManage.Instance.player1ScoreItems[index + 1].scores[0] : VSPlayerManage.Instance.player2ScoreItems[index + 1].scores[0]) != null)
                {
                    allScore += isVSPlayer ? VSPlayerManage.Instance.player1ScoreItems[index + 1].scores[0].Value : VSPlayerManage.Instance.player2ScoreItems[index + 1].scores[0].Value;
                    makeUpNum++;
                }
            }
            else if (index == 4)
            {
                // Frame 4 gets no spare bonus here; it only logs.
                print("第5个！！");
            }
        }

        // A zero total leaves the total text unchanged.
        if (allScore != 0)
        {
            scoreTexts[scoreTexts.Length - 1].text = allScore.ToString();
        }
    }

}
