// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): there is no physics step, so it waits one frame.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
