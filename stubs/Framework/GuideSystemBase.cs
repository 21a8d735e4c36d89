// Replacement for the UI/app framework's GuideSystemBase (stand-in): the base of the game's tutorial guide system.

namespace FrameWork.GuideSystem
{
    /// <summary>
    /// The game's guide (GuideSyetem) only creates and initialises it; its steps are driven by the
    /// game's own GuideData and guide windows.
    /// </summary>
    public class GuideSystemBase
    {
        public virtual void Init()
        {
        }
    }
}
