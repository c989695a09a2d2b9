using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅弹框管理: ShowDialog opens the child dialog of that name ("CheckInShow", "Setting",
/// "Result", "ChampionshipsShow", "ExitMatching"), CloseDialog hides the dialog it passes, and
/// GameMessgae shows its text for a moment.
/// </summary>
public class DialogManage : MonoBehaviour {

    public GameObject message;   // 提示框
    public Text messageText;     // 提示文字

    void OnEnable()
    {
        EventsManage.GetInstance().AttachEvent(EventsKey.ShowDialog, ShowDialog);
        EventsManage.GetInstance().AttachEvent(EventsKey.CloseDialog, CloseDialog);
        EventsManage.GetInstance().AttachEvent(EventsKey.GameMessgae, ShowMessage);
    }

    void OnDisable()
    {
        EventsManage.GetInstance().DetachEvent(EventsKey.ShowDialog, ShowDialog);
        EventsManage.GetInstance().DetachEvent(EventsKey.CloseDialog, CloseDialog);
        EventsManage.GetInstance().DetachEvent(EventsKey.GameMessgae, ShowMessage);
    }

    void ShowDialog(object data)
    {
        transform.Find(data.ToString()).gameObject.SetActive(true);
    }

    void CloseDialog(object data)
    {
        ((GameObject)data).SetActive(false);
    }

    void ShowMessage(object data)
    {
        messageText.text = data.ToString();
        message.SetActive(true);
        // A newer message gets the full time again.
        CancelInvoke("HideMessage");
        Invoke("HideMessage", 2f);
    }

    void HideMessage()
    {
        message.SetActive(false);
    }
}
