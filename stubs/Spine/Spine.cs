// Stand-in for the Spine runtime 2.x (namespace Spine): skeleton, bones, animation state and track entries,
// plus the types the project's own Spine loader files (001_Assets/src/Loader) name. No skeleton files are read:
// every bone and animation asked for exists; a bone sits at the skeleton origin and an animation lasts
// SkeletonData.AnimationDuration seconds of stand-in time.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; private set; }

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class SkeletonData
    {
        internal const float AnimationDuration = 1f;

        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        internal Animation FindAnimation(string name)
        {
            Animation a;
            if (!animations.TryGetValue(name, out a))
            {
                a = new Animation(name, AnimationDuration);
                animations.Add(name, a);
            }
            return a;
        }
    }

    public class Bone
    {
        public float WorldX { get; internal set; }
        public float WorldY { get; internal set; }
    }

    public class Skeleton
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        public Bone FindBone(string boneName)
        {
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone();
                bones.Add(boneName, bone);
            }
            return bone;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float Time { get; set; }

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event CompleteDelegate Complete;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry entry = new TrackEntry(data.FindAnimation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Moves every track on by delta seconds. Complete fires when a one-shot animation reaches its end,
        // and at the end of each loop of a looping one (with the number of loops done).
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; ++i)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float last = entry.Time;
                entry.Time += delta;
                float duration = entry.Animation.Duration;
                if (duration <= 0f || Complete == null) continue;
                if (entry.Loop)
                {
                    int count = (int)(entry.Time / duration);
                    if (count > (int)(last / duration)) Complete(this, i, count);
                }
                else if (last < duration && entry.Time >= duration)
                {
                    Complete(this, i, 1);
                }
            }
        }
    }

    public class Event
    {
    }

    public class ExposedList<T>
    {
    }

    public class Skin
    {
    }

    public class AtlasPage
    {
    }

    public class RegionAttachment
    {
    }

    public class MeshAttachment
    {
    }

    public class SkinnedMeshAttachment
    {
    }

    public class BoundingBoxAttachment
    {
    }
}

namespace Spine.Unity
{
    // Two files import Spine.Unity (the spine-unity 3.x namespace) while using the 2.x global types; the
    // namespace only has to exist.
    internal static class NamespaceMarker
    {
    }
}
