using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面: switches for music and sound, and the player's name, which is saved when the dialog
/// closes.
/// </summary>
public class SettingDialog : MonoBehaviour {

    public Text musicStatus;     // 音乐开关
    public Text soundStatus;     // 音效开关
    public InputField playerName;

    void OnEnable()
    {
        playerName.text = GlobalVariable.currentPlayer.playerName;
        RefreshStatus();
    }

    void RefreshStatus()
    {
        musicStatus.text = GlobalVariable.musicStatus ? "ON" : "OFF";
        soundStatus.text = GlobalVariable.soundStatus ? "ON" : "OFF";
    }

    public void Music()
    {
        SoundManage.Instance.BtnClick();
        GlobalVariable.musicStatus = !GlobalVariable.musicStatus;
        GameDataManger.SetMusicStatus();
        SoundManage.Instance.TurnOnOrOffMusic(GlobalVariable.musicStatus);
        RefreshStatus();
    }

    public void Sound()
    {
        GlobalVariable.soundStatus = !GlobalVariable.soundStatus;
        GameDataManger.SetSoundStatus();
        SoundManage.Instance.BtnClick();
        RefreshStatus();
    }

    /// <summary>
    /// 关闭按钮; a new name completes the personal info, which PlayerInfo rewards on its next start.
    /// </summary>
    public void Close()
    {
        SoundManage.Instance.BtnBack();
        string newName = playerName.text.Trim();
        if (newName.Length > 0 && newName != GlobalVariable.currentPlayer.playerName)
        {
            GlobalVariable.currentPlayer.playerName = newName;
            GameDataManger.SetPlayerInfo();
            GlobalVariable.personalIsCompleted = true;
            EventsManage.GetInstance().TriggerEvent(EventsKey.RefreshPlayerInfo, "Player");
        }
        EventsManage.GetInstance().TriggerEvent(EventsKey.CloseDialog, this.gameObject);
    }
}
