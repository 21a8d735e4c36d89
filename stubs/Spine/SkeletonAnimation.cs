// Stand-in for Spine.Unity.SkeletonAnimation (spine-unity): a plain stand-in component holding a skeleton and its animation state; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// The skeleton component. Its state and skeleton exist from the start; each frame it advances
    /// the state's clock (scaled by timeScale) so queued animations come in turn.
    /// </summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();
        public Skeleton skeleton = new Skeleton();
        public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
        public float timeScale = 1f;

        // The starting animation chosen in the inspector, played from Awake.
        [SerializeField] private string _animationName;
        public bool loop;

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        /// <summary>The animation playing on track 0, or null when none is.</summary>
        public string AnimationName
        {
            get { return state.GetCurrentName(0); }
        }

        private void Awake()
        {
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }

        private void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
