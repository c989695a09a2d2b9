/*
 * Runs the eight-player bracket screen. Round 1 fills GlobalVariable.championshipsPlayerList with
 * the current player at a random slot and bots in the others. Each enable then draws that list and
 * finds the opponent from the round and slot kept in GlobalVariable. PlayGame records the match in
 * GlobalVariable.vsBattle, and two seconds later StartGame changes the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 锦标赛界面: the bracket of eight that VSPlayerManage.GameOverData advances. Round n puts the
/// player against the other one of his group of 2^n (pairs, then fours, then the two halves) who
/// has reached round n. Winning round 3 makes him champion, and the championship ends there.
/// </summary>
public class ChampionshipsManage : MonoBehaviour {

    public ChamoionshipsInfo info;               // 对战信息
    public Transform[] players;                  // 8个选手位置
    public Text stage;                           // 当前轮次
    public GameObject playBtn;                   // 开始按钮

    private List<string> botNames = new List<string> { "Jack", "Lucy", "Tom", "Emma", "Leo", "Mia", "Max", "Zoe", "Sam", "Amy" };

    void OnEnable()
    {
        // 第1轮为新的锦标赛
        if (GlobalVariable.championshipsLevel == 1)
        {
            // Only a new championship rebuilds the list, so later rounds keep the same eight
            // players and their progress.
            CreatePlayers();
        }
        ShowPlayers();
    }

    void CreatePlayers()
    {
        List<Player> list = GlobalVariable.championshipsPlayerList;
        List<string> names = Utils.GetRandomList(botNames);
        list.Clear();
        // Integer Random.Range excludes its upper bound, so the slot is 0 to 7.
        GlobalVariable.championshipMyPlayerIndex = Random.Range(0, 8);
        // Bot i takes names[i], so botNames needs at least eight entries. Its level is the
        // player's plus 0, 1 or 2, and its icon is one of 1 to 15.
        for (int i = 0; i < 8; i++)
        {
            if (i == GlobalVariable.championshipMyPlayerIndex)
            {
                GlobalVariable.currentPlayer.playerChampionshipLevel = 1;
                list.Add(GlobalVariable.currentPlayer);
                continue;
            }
            //机器人
            list.Add(new Player(names[i], null,
                Resources.Load<Texture2D>("Icon/" + Random.Range(1, 16)),
                GlobalVariable.currentPlayer.playerLv + Random.Range(0, 3),
                0, 0,
                Random.Range(10, GlobalVariable.currentPlayer.playerLv * 10) * 100,
                0, 0, 0, 0, 1));
        }
    }

    void ShowPlayers()
    {
        List<Player> list = GlobalVariable.championshipsPlayerList;
        for (int i = 0; i < players.Length; i++)
        {
            players[i].Find("Name").GetComponent<Text>().text = list[i].playerName;
            players[i].Find("Level").GetComponent<Text>().text = "Lv:" + list[i].playerLv;
            players[i].Find("Round").GetComponent<Text>().text = "Round " + list[i].playerChampionshipLevel;
        }
        // An index of -1 means no one else in the player's group has reached this round, and the
        // screen treats that as winning the championship.
        bool isChampion = GetOpponentIndex() < 0;
        stage.text = isChampion ? "Champion" : "Round " + GlobalVariable.championshipsLevel;
        playBtn.SetActive(!isChampion);
        // 冠军: 锦标赛结束，下次报名重新开始
        if (isChampion)
        {
            // With the level back at 1, the next OnEnable calls CreatePlayers.
            GlobalVariable.championshipsLevel = 1;
        }
    }

    int GetOpponentIndex()
    {
        List<Player> list = GlobalVariable.championshipsPlayerList;
        int my = GlobalVariable.championshipMyPlayerIndex;
        // Groups are blocks of 2^round slots. Example: slot 5 in round 2 gives size 4 and group
        // 5/4 = 1, so slots 4, 6 and 7 are checked, and the first whose championship level equals
        // the round is returned.
        int size = 1 << GlobalVariable.championshipsLevel;
        for (int i = 0; i < list.Count; i++)
        {
            if (i != my && i / size == my / size && list[i].playerChampionshipLevel == GlobalVariable.championshipsLevel)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 开始按钮: shows both players, then loads scene 3 through the Lobby two levels up, as
    /// Competition does.
    /// </summary>
    public void PlayGame()
    {
        SoundManage.Instance.BtnClick();
        // The play button is hidden whenever GetOpponentIndex returns -1, so this index names a
        // real opponent.
        Player opponent = GlobalVariable.championshipsPlayerList[GetOpponentIndex()];
        info.gameObject.SetActive(true);
        info.ShowPlayer(GlobalVariable.currentPlayer, opponent);

        //描述一场战斗
        GlobalVariable.vsBattle = new Battle();
        GlobalVariable.vsBattle.player1 = GlobalVariable.currentPlayer;
        GlobalVariable.vsBattle.player2 = opponent;
        GlobalVariable.isChampionships = true;
        // The delay keeps the matchup panel on screen before the scene changes.
        Invoke("StartGame", 2f);
    }

    void StartGame()
    {
        GlobalVariable.VSPlayerIndex = 1;
        GlobalVariable.VSPlayerBattleIndex = GlobalVariable.VSPlayerIndex;
        transform.parent.parent.GetComponent<Lobby>().ChangeScene(3);
    }
}
