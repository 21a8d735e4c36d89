// Stand-in for VivoSDK (Vivo ad SDK bridge): a plain stand-in of an ad service that never shows an ad.
using UnityEngine;

/// <summary>
/// Rewarded-video ads. No ad is ever available here, so callers take their "no ad" branch.
/// </summary>
public class VivoSDK : MonoBehaviour
{
    /// <summary>Asks for a rewarded video; answers false (no ad loaded).</summary>
    public bool VivoVideoLoadAd()
    {
        Debug.Log("VivoSDK: rewarded video requested, no ad available");
        return false;
    }
}
