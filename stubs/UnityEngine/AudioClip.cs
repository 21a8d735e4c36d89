// Stand-in for UnityEngine.AudioClip (Unity engine): a blank clip carrying its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }
}
