// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine): waits unscaled time.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_End;

        public WaitForSecondsRealtime(float time)
        {
            m_End = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            // This is frame-summed time; Unity reads the wall clock.
            get { return Time.realtimeSinceStartup < m_End; }
        }
    }
}
