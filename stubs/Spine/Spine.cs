// Stand-in for the third-party skeletal animation runtime: records which animation each track
// plays, so the screen and the tests can read it. No bones, no drawing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>What one track plays: the animation's name and whether it loops.</summary>
    public class TrackEntry
    {
        public string animationName;
        public bool loop;
    }

    /// <summary>The animation set on each track; a new SetAnimation replaces the track's entry.</summary>
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animationName = animationName, loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>The entry last set on the track, or null if nothing was set there.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }

    /// <summary>The skeleton; with no bones to reset, the setup pose is a no-op.</summary>
    public class Skeleton
    {
        public void SetToSetupPose()
        {
        }
    }
}

namespace Spine.Unity
{
    /// <summary>Holds the skeleton; created with the component so it exists before Awake.</summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public Spine.Skeleton skeleton = new Spine.Skeleton();
    }

    /// <summary>Holds the animation state; created with the component so it exists before Awake.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        public Spine.AnimationState state = new Spine.AnimationState();
    }
}
