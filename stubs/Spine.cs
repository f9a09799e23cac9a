// Stand-in for the Spine runtime and spine-unity: an animation state with tracks, and the skeleton component.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public readonly bool loop;

        internal TrackEntry(bool loop)
        {
            this.loop = loop;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        readonly SortedDictionary<int, TrackEntry> _tracks = new SortedDictionary<int, TrackEntry>();

        public void ClearTrack(int trackIndex) { _tracks.Remove(trackIndex); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return _tracks[trackIndex] = new TrackEntry(loop); }

        // Missing art: each animation completes on the next update; a non-looping one then ends.
        public void Update(float delta)
        {
            foreach (KeyValuePair<int, TrackEntry> kv in new List<KeyValuePair<int, TrackEntry>>(_tracks))
            {
                if (!_tracks.TryGetValue(kv.Key, out TrackEntry e) || e != kv.Value) continue;
                if (!e.loop) _tracks.Remove(kv.Key);
                Complete?.Invoke(e);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        // Not copied by Instantiate: each copy gets its own.
        [System.NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();

        void Update() { state.Update(UnityEngine.Time.deltaTime); }
    }
}
