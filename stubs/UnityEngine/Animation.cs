// Stand-in for the Unity engine's animation: clips are placeholders made in code with a name and
// a length; an Animator plays one AnimationClipPlayable, whose time grows each frame by deltaTime
// times its speed while the animator is enabled and playing; legacy Animation keeps its clips and
// states. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool legacy;
        public WrapMode wrapMode;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        AnimationClipPlayable playing;

        public void Play(AnimationClipPlayable playable) => playing = playable;

        public void Stop() => playing = null;

        internal void Tick()
        {
            if (playing != null && playing.IsValid()) playing.time += Time.deltaTime * playing.speed;
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public bool playAutomatically = true;
        public AnimationClip clip;
        public bool isPlaying { get; private set; }

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { clip = clip, name = newName });

        public bool Play()
        {
            isPlaying = clip != null;
            return isPlaying;
        }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }
}

namespace UnityEngine.Experimental.Director
{
    public class AnimationClipPlayable
    {
        bool valid = true;

        public double time;
        public double duration;
        public double speed = 1;

        public static AnimationClipPlayable Create(AnimationClip clip) => new AnimationClipPlayable { duration = clip.length };

        public bool IsValid() => valid;

        public void Destroy() => valid = false;
    }
}
