using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One frame of one player's scorecard in the lan match, with the rules of VSPlayerScoreItem. The
/// last entry of scoreTexts shows this frame's score with its bonus and the others show single
/// rolls. isServer picks the row the later frames are read from: serverScoreItems or
/// clientScoreItems.
/// </summary>
public class MultiPlayerScoreItem : MonoBehaviour
{
    public int index;
    public Text[] scoreTexts;
    public int allScore = 0;
    public int _allTempScore = 0;
    public Score[] scores;
    public bool isStrike = false;
    public bool isSpare = false;
    public bool isServer = false;

    public void Init()
    {
        scores = new Score[scoreTexts.Length - 1];
    }

    public void SetScore(int _index, int score)
    {
        scores[_index] = new Score(score);
        print("第" + index + "轮: " + _index + "球： 分数" + score);
        _allTempScore = 0;
        foreach (Score item in scores)
        {
            if (item != null)
            {
                _allTempScore += item.Value;
            }
        }
    }

    public void ShowScore()
    {
        for (int i = 0; i < scoreTexts.Length - 1; i++)
        {
            if (scores[i] != null)
            {
                scoreTexts[i].text = scores[i].Value.ToString();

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
        MultiPlayerScoreItem[] items = isServer ? MultiPlayerManage.Instance.serverScoreItems : MultiPlayerManage.Instance.clientScoreItems;
        allScore = _allTempScore;

        int makeUpNum = 0;
        // A strike adds the next two rolls; when the next frame holds only one (a strike), the first
        // roll of the frame after it is taken.
        if (isStrike && index < 4)
        {
            foreach (Score score in items[index + 1].scores)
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
                    if (items[index + 2].scores[0] != null)
                    {
                        allScore += items[index + 2].scores[0].Value;
                        makeUpNum++;
                        break;
                    }
                }
            }
        }

        // A spare adds the next frame's first roll; the last frame gets no bonus here.
        if (isSpare && index < 4)
        {
            if (items[index + 1].scores[0] != null)
            {
                allScore += items[index + 1].scores[0].Value;
            }
        }

        // A total of 0 leaves the total text unchanged.
        if (allScore != 0)
        {
            scoreTexts[scoreTexts.Length - 1].text = allScore.ToString();
        }
    }
}
