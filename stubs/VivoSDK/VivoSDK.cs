// Stand-in for VivoSDK (Vivo ad SDK bridge): a plain stand-in of an ad service that plays every rewarded video to the end.
using UnityEngine;

/// <summary>
/// Rewarded-video ads. An ad is always there and is watched to the end at once; the watch is
/// reported to the game as the host reports a finished video: message 7 "Vivo" through InterOp.
/// </summary>
public class VivoSDK : MonoBehaviour
{
    /// <summary>Plays a rewarded video, reports it watched and answers true (an ad was loaded).</summary>
    public bool VivoVideoLoadAd()
    {
        Debug.Log("VivoSDK: rewarded video watched");
        InterOp.Answer(7, "Vivo");
        return true;
    }
}
