using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini-map: marks where the player stands (PlayerData.MapPos, stored by MainUiWindow before
/// opening) on the map image and prints the coordinates and the number of explored lands.
/// </summary>
public class MinMapWindow : UIWindowBase
{
    /// <summary>
    /// Half-extents of the world map in x and z, as in Land; the map image covers that area.
    /// </summary>
    private const float MapHalfWidth = 400f;
    private const float MapHalfHeight = 265f;

    public override void OnOpen()
    {
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("BG", OnClickCloseBtn);

        Vector3 pos = GameManager.Instance.PlayerData.MapPos;
        // The marker is anchored at its relative place on the map image, so the image size does
        // not matter; positions off the map stay on its border.
        Vector2 anchor = new Vector2(Mathf.Clamp01(0.5f + pos.x / (2 * MapHalfWidth)), Mathf.Clamp01(0.5f + pos.z / (2 * MapHalfHeight)));
        RectTransform player = GetRectTransform("PlayerIcon");
        player.anchorMin = anchor;
        player.anchorMax = anchor;
        player.anchoredPosition = Vector2.zero;

        GetText("PosText").text = string.Format("{0:F0}, {1:F0}", pos.x, pos.z);
        GetText("LandText").text = GameManager.Instance.MapData.LandDatas.Count.ToString();
    }

    private void OnClickCloseBtn(InputUIOnClickEvent inputEvent)
    {
        GameManager.Instance.CloseWindowSFX();
        RemoveOnClickListener("CloseBtn", OnClickCloseBtn);
        RemoveOnClickListener("BG", OnClickCloseBtn);
        // The map button was scaled up when the map opened; this puts it back.
        GlobalEvent.DispatchEvent(UIEventType.CloseMapBtn);
        UIManager.CloseUIWindow<MinMapWindow>(true, (UI, objs) =>
        {
            UIManager.DestroyUI(this);
        });
    }
}
