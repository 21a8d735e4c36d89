// Stand-in for UnityEngine.Animator (Unity engine): records the state asked for; nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in helper (not Unity): the state name last passed to Play, or null.
        public string playingState { get; private set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playingState = stateName;
        }
    }
}
