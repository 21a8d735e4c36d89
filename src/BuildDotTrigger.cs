/*
 * When another trigger tagged WaterItem touches this one, its water item is sent into a slot of
 * this building. This happens only if the item is in State 4 and belongs to BuildInfo's UUID. The
 * slot is the poses entry numbered by the last character of the object's name, so a name ending in
 * 2 uses poses[1].
 */
using UnityEngine;

public class BuildDotTrigger : MonoBehaviour
{
    public BuildInfo BuildInfo;        //建筑信息
    public BuildTrigger buildTrigger;
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("WaterItem"))
        {
            WaterAir air = other.GetComponent<WaterAir>();
            if (air.waterItem != null && air.waterItem.State == 4 && BuildInfo != null
                && BuildInfo.poses !=null && BuildInfo.poses.Length>0 
                && BuildInfo.UUID.ToString() == air.waterItem.BelongUUID)
            {
                air.ToWater(BuildInfo.poses[int.Parse(other.gameObject.name.Substring(other.gameObject.name.Length - 1)) - 1]);
            }
        }
    }
}
