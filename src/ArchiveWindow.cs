using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Save slots of the desktop title screen. Slot i is the archive "Archivei": ArchiveNameData lists
/// the slots that hold a game and marks those whose player died, and the slot's PlayerPrefs value
/// is the last day reached (-1 while empty, see LoginStatus). Choosing a slot makes it the current archive
/// and enters the game as LoginWindow does; an empty slot starts a new game there. A dead slot
/// opens the service shop in start mode instead, where the revive product brings the game back
/// (RechargeItem then closes this window and enters the game).
/// </summary>
public class ArchiveWindow : UIWindowBase
{
    private const int SlotCount = 5;

    public override void OnOpen()
    {
        GameManager.Instance.IsOpenArchiveWindow = true;
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        for (int i = 1; i <= SlotCount; i++)
        {
            AddOnClickListener("ArchiveBtn" + i, OnClickArchiveBtn);
        }
        // The deaths of every slot (DeathRecordData is shared); closing it comes back here.
        AddOnClickListener("DeathRecordBtn", e => UIManager.OpenUIWindow<DeathRecordWindow>());
        RefreshSlots();
    }

    private void RefreshSlots()
    {
        ArchiveNameData archiveNameData = GameManager.Instance.ArchiveNameData;
        for (int i = 1; i <= SlotCount; i++)
        {
            string archiveName = "Archive" + i;
            bool isUsed = archiveNameData.ArchiveNames.Contains(archiveName);
            // An empty slot offers a new game; a used one shows the survival day, counted from 1
            // as the death window does.
            GetText("ArchiveText" + i).text = isUsed
                ? (Mathf.Max(PlayerPrefs.GetInt(archiveName), 0) + 1).ToString()
                : GameManager.Instance.GetLanguageByString("Login_10001");
            GetGameObject("DieImg" + i).SetActive(isUsed && IsDead(archiveName));
        }
    }

    private bool IsDead(string archiveName)
    {
        bool isDie;
        return GameManager.Instance.ArchiveNameData.ArchiveStateDic.TryGetValue(archiveName, out isDie) && isDie;
    }

    private void OnClickArchiveBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.ClickButtonSFX();
        // The element names end in the slot number, e.g. "ArchiveBtn3".
        string archiveName = "Archive" + inputEvent.m_compName.Substring("ArchiveBtn".Length);
        bool isUsed = GameManager.Instance.ArchiveNameData.ArchiveNames.Contains(archiveName);

        // As in LoginWindow.EnterGame, the archive is chosen before ArchiveNameData is written,
        // and the mode name is kept per slot.
        string modeName = archiveName + "Mode";
        GameManager.Instance.ArchiveName = archiveName;
        GameManager.Instance.GameModeName = modeName;
        GameManager.Instance.GameMode = modeName;

        if (isUsed && IsDead(archiveName))
        {
            // The shop and the revive read the slot's player and backpack before any game loads.
            GameManager.Instance.ReviveInit();
            UIManager.OpenUIWindow("ShopWindow", (UI, objs) =>
            {
                (UI as ShopWindow).Init(true);
            });
            return;
        }

        // Saved at once, so the slot is listed as used even if the game ends before its next save.
        GameManager.Instance.ArchiveNameData.SetValue(archiveName);
        GameManager.Instance.ArchiveNameData.SaveRecord();
        RemoveEvent();
        UIManager.CloseUIWindow<ArchiveWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
        ApplicationStatusManager.SetFadeTime(0.5f, 0.1f, 0.5f);
        ApplicationStatusManager.EnterStatus<GameStatus>(true);
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        RemoveEvent();
        UIManager.CloseUIWindow<ArchiveWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }

    private void RemoveEvent()
    {
        GameManager.Instance.IsOpenArchiveWindow = false;
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        for (int i = 1; i <= SlotCount; i++)
        {
            RemoveOnClickListener("ArchiveBtn" + i, OnClickArchiveBtn);
        }
    }
}
