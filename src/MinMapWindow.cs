using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini-map: marks where the player stands (PlayerData.MapPos, stored by MainUiWindow before
/// opening) on the map of MapManager1's tiles, and prints the coordinates and the name of the land
/// there (MapTable.LandName).
/// </summary>
public class MinMapWindow : UIWindowBase
{
    public override void OnOpen()
    {
        AddOnClickListener("CloseBtn", OnClickCloseBtn);
        AddOnClickListener("BG", OnClickCloseBtn);

        MapManager1 map = MapManager1.Instance;
        Vector3 pos = GameManager.Instance.PlayerData.MapPos;
        // Tile (row, col) is centred at (row*100, col*75) in the map's local space.
        Vector3 local = map.transform.InverseTransformPoint(pos);
        int row = Mathf.Clamp(Mathf.RoundToInt(local.x / 100), 0, map.GRID_ROW - 1);
        int col = Mathf.Clamp(Mathf.RoundToInt(local.z / 75), 0, map.GRID_COL - 1);

        // The marker is anchored at its relative place on the map image, so the image size does
        // not matter; positions off the map stay on its border.
        Vector2 anchor = new Vector2(Mathf.Clamp01((local.x + 50) / (map.GRID_ROW * 100)), Mathf.Clamp01((local.z + 37.5f) / (map.GRID_COL * 75)));
        RectTransform player = GetRectTransform("PlayerIcon");
        player.anchorMin = anchor;
        player.anchorMax = anchor;
        player.anchoredPosition = Vector2.zero;

        // A loaded tile knows its land; the tile at the world origin is the base (Land10000, as
        // Land1.InitLand names it) even when unloaded, as in a fight; otherwise the saved layout.
        Land1 land = map.LandArray[row, col];
        string landId = land != null ? land.PreLandID : row == map.GRID_COL / 2 && col == map.GRID_ROW / 2 ? "Land10000" : map.LandDataD[row + "/" + col];
        GetText("PosText").text = string.Format("{0:F0}, {1:F0}", pos.x, pos.z);
        GetText("LandText").text = GameManager.Instance.GetLanguageByString(DataGenerateManager<MapTableGenerate>.GetData(landId).m_LandName);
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
