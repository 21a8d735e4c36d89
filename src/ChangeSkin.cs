/*
 * Shows the skin whose GameObject name equals skinName, hiding the default object and every other
 * skin. The nav obstacle takes its size from verSize at the matched index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ChangeSkin : MonoBehaviour
{
    public GameObject normalObj;
    public List<GameObject> skins;
    public NavMeshObstacle navMeshObstacle;
    
    private Vector3[] verSize = new Vector3[]
    {
        new Vector3(2.5f, 1f, 1f),
        new Vector3(3.7f, 1f, 1f),
        new Vector3(3.2f, 1f, 1f),
    };
        
    public void RefreshSkin(string skinName)
    { 
        normalObj.SetActive(false);
        for (int i = 0; i < skins.Count; i++)
        {
            if (skinName == skins[i].name)
            {
                skins[i].SetActive(true);
                // The matched index also picks the obstacle size, so the second skin gets width
                // 3.7. With no match, every skin is hidden and the size stays unchanged, but the
                // obstacle is still moved.
                navMeshObstacle.size = verSize[i];
            }
            else
            {
                skins[i].SetActive(false);
            }
        }
        navMeshObstacle.transform.localPosition = new Vector3(-0.21f, 0.4f, 0.4f);
    }

}
