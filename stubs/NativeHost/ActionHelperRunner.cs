// Stand-in helper (not part of the host bridge): the hidden behaviour that runs ActionHelper's queued main-loop work each frame.
using UnityEngine;

/// <summary>Drains ActionHelper's main-loop queue in its Update.</summary>
public class ActionHelperRunner : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        ActionHelper.Instance.RunPending();
    }
}
