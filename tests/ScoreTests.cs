/*
 * Checks frame scoring for the VS and practice score items without a scene. Five frame components,
 * each with its own score texts, are built inside the frame loop and handed to their manager.
 * Through the manager, a frame can read the balls of the frames after it to add strike and spare
 * bonuses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : EngineTest
{
    static Text[] Texts(int count)
    {
        // Plain Text components that receive a frame's ball and score strings.
        return Enumerable.Range(0, count).Select(i => new GameObject("Score" + i).AddComponent<Text>()).ToArray();
    }

    static T[] Frames<T>(System.Action<T, int> setup) where T : Component
    {
        T[] items = new T[5];
        HostLoop.Build(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = new GameObject("Frame" + i).AddComponent<T>();
                setup(items[i], i);
            }
        });
        return items;
    }

    [Fact]
    public void VsFramesAddStrikeAndSpareBonuses()
    {
        VSPlayerScoreItem[] items = Frames<VSPlayerScoreItem>((item, i) =>
        {
            item.index = i;
            // The last frame has a fourth text, for its third ball.
            item.scoreTexts = Texts(i == 4 ? 4 : 3);
        });
        // The manager holds these frames as player 2's score items.
        Make<VSPlayerManage>(null, m => m.player2ScoreItems = items);
        foreach (VSPlayerScoreItem item in items) item.Init();

        items[0].isStrike = true;
        items[0].SetScore(0, 10);
        items[1].SetScore(0, 3);
        items[1].SetScore(1, 4);
        items[2].isSpare = true;
        items[2].SetScore(0, 6);
        items[2].SetScore(1, 4);
        items[3].SetScore(0, 5);
        // The fifth frame's third-ball text is set first to show it is left alone when no third
        // ball was thrown.
        items[4].scoreTexts[3].text = "kept";
        items[4].SetScore(0, 0);
        foreach (VSPlayerScoreItem item in items)
        {
            item.ShowScore();
            item.UpdateScore();
        }
        // The strike's 10 plus the next frame's 3 and 4 gives 17. The spare's 6 + 4 plus the next
        // ball's 5 gives 15.
        Assert.Equal(17, items[0].allScore);
        Assert.Equal("X", items[0].scoreTexts[0].text);
        Assert.Equal(7, items[1].allScore);
        Assert.Equal(15, items[2].allScore);
        Assert.Equal("/", items[2].scoreTexts[1].text);
        Assert.Equal("15", items[2].scoreTexts[2].text);
        Assert.Equal("kept", items[4].scoreTexts[3].text);
    }

    [Fact]
    public void StrikeBeforeAStrikeTakesTheFrameAfter()
    {
        ScoreItem[] items = Frames<ScoreItem>((item, i) =>
        {
            item.index = i;
            item.scoreTexts = Texts(i == 4 ? 4 : 3);
        });
        Make<GameManage>(null, m => m.scoreItems = items);
        foreach (ScoreItem item in items) item.Init();

        items[0].isStrike = true;
        items[0].SetScore(0, 10);
        items[1].isStrike = true;
        items[1].SetScore(0, 10);
        items[2].SetScore(0, 2);
        items[2].SetScore(1, 8);
        items[2].isSpare = true;
        // With two strikes in a row, the first takes 10 from the second and 2 from the frame
        // after, for 22. The second takes 2 + 8 for 20. The spare's bonus ball has not been
        // thrown, so that frame shows 10.
        foreach (ScoreItem item in items) item.UpdateScore();
        items[2].ShowScore();
        Assert.Equal(22, items[0].allScore);
        Assert.Equal(20, items[1].allScore);
        Assert.Equal(10, items[2].allScore);
        Assert.Equal("/", items[2].scoreTexts[1].text);
    }
}
