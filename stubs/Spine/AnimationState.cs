// Stand-in for Spine.AnimationState (Spine runtime): a plain stand-in recording which animation each track plays; nothing is animated.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// Tracks of animation names. SetAnimation makes a name current at once and drops what was
    /// queued; AddAnimation queues a name after the current one (or makes it current when the
    /// track is empty). Animations have no length here, so a queued name becomes current once its
    /// delay has passed on the track's clock (advanced by SkeletonAnimation each frame).
    /// </summary>
    public class AnimationState
    {
        private class Entry
        {
            public string name;
            public bool loop;
            public float delay;
        }

        private class Track
        {
            public Entry current;
            public float time;
            public readonly List<Entry> queue = new List<Entry>();
        }

        private readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

        public float TimeScale { get; set; } = 1f;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Track track = GetTrack(trackIndex);
            track.queue.Clear();
            track.current = new Entry { name = animationName, loop = loop };
            track.time = 0f;
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Track track = GetTrack(trackIndex);
            Entry entry = new Entry { name = animationName, loop = loop, delay = delay };
            if (track.current == null)
            {
                track.current = entry;
                track.time = 0f;
            }
            else
            {
                track.queue.Add(entry);
            }
        }

        /// <summary>Name of the animation current on a track, or null when it plays none.</summary>
        internal string GetCurrentName(int trackIndex)
        {
            Track track;
            return tracks.TryGetValue(trackIndex, out track) && track.current != null ? track.current.name : null;
        }

        /// <summary>Advances every track's clock; queued names whose delay has passed become current.</summary>
        internal void Update(float delta)
        {
            foreach (Track track in tracks.Values)
            {
                track.time += delta * TimeScale;
                while (track.queue.Count > 0 && track.time >= track.queue[0].delay)
                {
                    track.time -= System.Math.Max(track.queue[0].delay, 0f);
                    track.current = track.queue[0];
                    track.queue.RemoveAt(0);
                }
            }
        }

        private Track GetTrack(int trackIndex)
        {
            Track track;
            if (!tracks.TryGetValue(trackIndex, out track))
            {
                track = new Track();
                tracks[trackIndex] = track;
            }
            return track;
        }
    }
}
