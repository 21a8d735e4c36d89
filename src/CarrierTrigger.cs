/*
 * When the player touches this trigger in Ride status, it mounts the carrier and marks it ridden.
 * It then updates the nav speed and sets the backpack count to the current vehicle's m_DepotAdd
 * from the table.
 */
using UnityEngine;

public class CarrierTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && GameManager.Instance.player.PlayerStatus == PlayerStatusType.Ride)
        {
            GameManager.Instance.player.RideCarrier(true);
            GameManager.Instance.carrierData.isRide = true;
            GameManager.Instance.player.SetNavMeshSpeed();
            GameManager.Instance.carrierData.CurCarrierBackpackCount =
                DataGenerateManager<VehicleTableGenerate>.GetData(GameManager.Instance.carrierData.CurCarrier).m_DepotAdd;
        }
    }
}
