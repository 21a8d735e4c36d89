// Stand-in for UnityEngine.Animator (Unity engine): records the state asked for; nothing is animated, but a clip's end event is sent.
using System.Collections;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in helper (not Unity): the state name last passed to Play, or null.
        public string playingState { get; private set; }

        // Stand-in fields (not Unity): the animation event at the end of the prefab's clip, and
        // the clip's length; set in a prefab view.
        public string clipEvent = "";
        public float clipLength;

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playingState = stateName;
        }

        // Switched on, the clip plays through and its end event reaches the object's behaviours.
        internal override void OnEnabledChanged()
        {
            MonoBehaviour[] hosts = GetComponents<MonoBehaviour>();
            if (enabled && clipEvent != "" && hosts.Length > 0)
            {
                hosts[0].StartCoroutine(ClipEnd(hosts));
            }
        }

        private IEnumerator ClipEnd(MonoBehaviour[] hosts)
        {
            yield return new WaitForSeconds(clipLength);
            if (enabled)
            {
                foreach (MonoBehaviour host in hosts)
                {
                    Messages.Send(host, clipEvent);
                }
            }
        }
    }
}
