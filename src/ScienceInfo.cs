/*
 * Draws one node of the research tree and opens its details when clicked. InitInfo looks up the
 * table row for the record, applies the same lifetime rule as ScienceDetail, and picks the
 * background sprite, text colours and icon tint for the locked, researchable or researched look.
 * The atlas and window are kept from earlier calls when not passed.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ScienceInfo : MonoBehaviour
{
    public Image BG;
    public Image Icon;
    public Text LV;
    public Text Name;

    public FScience ScienceData;
    public ScienceTableGenerate ScienceTable;
    public ScienceWindow ScienceWindow;

    private SpriteAtlas ScienceAtlas;

    public void InitInfo(FScience scienceData, SpriteAtlas scienceAtlas = null, ScienceWindow scienceWindow = null)
    {
        ScienceData = scienceData;

        if (scienceWindow)
        {
            ScienceWindow = scienceWindow;
        }
        if (scienceAtlas)
        {
            ScienceAtlas = scienceAtlas;
        }

        ScienceTable = DataGenerateManager<ScienceTableGenerate>.GetData(scienceData.ScienceID);

        int State = ScienceData.State;

        // A researchable entry is shown as locked until GameTime / 480 reaches m_Lifetime; the
        // stored state is not changed.
        if (State == 1 && ScienceTable.m_Lifetime > GameManager.Instance.PlayerData.GameTime / 480)
        {
            State = 0;
        }

        if (State == 0)
        {
            BG.sprite = ScienceAtlas.GetSprite("tecicon004");
            Name.text = string.Format("<color=#829098>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(133f/255,144f/255,151f/255,255f/255);
            // Locked nodes hide their level.
            LV.text = "";
          }
        else if (State == 1)
        {
            BG.sprite = ScienceAtlas.GetSprite("tecicon003");
            LV.text = string.Format("<color=#406071>{0}</color>", ScienceTable.m_LV);
            Name.text = string.Format("<color=#587A8B>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(188/255f, 202/255f, 209/255f, 255/255f);
        }
        else
        {
            BG.sprite = ScienceAtlas.GetSprite("tecicon002");
            LV.text = string.Format("<color=#CDF2FF>{0}</color>", ScienceTable.m_LV);
            Name.text = string.Format("<color=#395766>{0}</color>", ScienceTable.m_Name);
            Icon.color = new Color(156f/255, 216f/255, 244f/255, 255f/255);
        }
    }

    public void OnClick()
    {
        // Passes the cached table row so the panel does not look it up again.
        ScienceWindow.ScienceDetail.SetDetail(ScienceData, ScienceTable);
    }
}
