/*
 * Reacts to trigger contacts on a building's collider by freezing enemy monsters outside safe
 * areas, making natives stand, and tinting the O2 range marker of the build in progress. For an
 * O2range contact, Enter and Stay set the current build's RangeCode.IsLayDown to false and paint
 * it red, while Exit sets it back to true and paints it cyan. Whichever callback ran last for an
 * O2range contact therefore decides whether placement is allowed. The O2 handling runs only when
 * GameManager has a current build, this object's RangeCode is checked and the current build's
 * table type is 1.
 */
using UnityEngine;

public class BuildTriMonster : MonoBehaviour
{
    /// <summary>
    /// This trigger's own building; its RangeCode.IsChecked flag gates the O2range handling in all
    /// three callbacks.
    /// </summary>
    public BuildInfo buildInfo;
    public void OnTriggerEnter(Collider collision)
    {
        
        if (collision.gameObject.CompareTag("Enemy"))
        {
            var monster = collision.gameObject.GetComponent<Monster>();
            // Monsters in a safe area are left alone, and so is every monster while the player is
            // at a resident station.
            if (!monster.m_IsSafeArea && !GameManager.Instance.IsResidentStation)
            {
                monster.currentState = MonsterState.Stay;
                monster.is_Normal = false;
                // The light distance comes from the monster's local X scale times ten, so a scale
                // of 0.8 gives 8.
                GameManager.Instance.PlayerData.LightDis = collision.gameObject.GetComponent<Transform>().localScale.x * 10;
            }
        }
        if (collision.gameObject.CompareTag("Natives"))
        {
            collision.gameObject.GetComponent<AboriginalNatives>().Stand();
        }

        if (collision.transform.CompareTag("O2range"))
        {
            if (GameManager.Instance.CurrBuild == null)
                return;
            if (!buildInfo.RangeCode.IsChecked)
                return;
            // A current build whose table type is not 1 stops here, so only type 1 builds react to
            // oxygen ranges.
            if (GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)
                return;
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = false;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(1f, 0.0f, 0.0f, 1f);
        }

    }

    public void OnTriggerExit(Collider other)
    {
        if (GameManager.Instance.CurrBuild == null)
            return;

        if (!this.buildInfo.RangeCode.IsChecked)
            return;
        if (GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)
            return;

        if (other.transform.CompareTag("O2range"))
        {
            if (GameManager.Instance.CurrBuild == null)
                return;
            if (GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)
                return;
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = true;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(0.0f, 1f, 1f, 1f);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (GameManager.Instance.CurrBuild == null)
            return;
        if (!this.buildInfo.RangeCode.IsChecked)
            return;
        if (GameManager.Instance.Buildinfo && GameManager.Instance.Buildinfo.BuildTable.m_Type != 1)
            return;
        if (other.transform.CompareTag("O2range"))
        {
            GameManager.Instance.Buildinfo.RangeCode.IsLayDown = false;
            GameManager.Instance.Buildinfo.O2Obj.GetComponent<SpriteRenderer>().color = new Color(1f,0.0f,0,1f);
        }
    }
}
