// Stand-in for Unity's animation, audio and particle types: nothing moves or sounds, but each keeps its state
// (Animation.Play records the clip and isPlaying, AudioSource.Play sets isPlaying, ParticleSystem.Play sets isPlaying).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Time never advances in these types, unlike in Unity, which ends a non-looping clip, sound or
    /// particle system on its own. Here an Animation state, an AudioSource or a ParticleSystem that
    /// has started stays playing until it is stopped. Animator only keeps the last state hash it
    /// was told to play and a table of parameters, with no transitions.
    /// </summary>
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    [Serializable]
    public class AnimationState
    {
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public int layer { get; set; }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> _states = new List<AnimationState>();
        private AnimationState _playing;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool animatePhysics { get; set; }
        public bool isPlaying { get { return _playing != null; } }
        public int GetClipCount() { return _states.Count; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in _states)
                    if (s.name == name) return s;
                return null;
            }
        }

        public IEnumerator GetEnumerator() { return _states.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            _states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }

        public void RemoveClip(string clipName) { _states.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { _states.RemoveAll(s => s.clip == clip); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState other in _states)
                if (other != s) other.enabled = false;
            s.enabled = true;
            s.time = 0f;
            s.weight = 1f;
            _playing = s;
            return true;
        }

        /// <summary>
        /// The switch happens at once and fadeLength is ignored, whereas Unity blends the weights
        /// over that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        /// <summary>
        /// Unity waits until the current animation finishes and returns a new queued copy of the
        /// state; this stub switches at once and returns the named state itself.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }
        public bool IsPlaying(string name) { return _playing != null && _playing.name == name; }

        public void Stop()
        {
            foreach (AnimationState s in _states) s.enabled = false;
            _playing = null;
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.enabled = false;
            if (_playing == s) _playing = null;
        }

        public void Rewind() { foreach (AnimationState s in _states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }
    }

    public struct AnimatorStateInfo
    {
        internal int _nameHash;
        internal float _normalizedTime;
        internal float _length;

        public bool IsName(string name) { return Animator.StringToHash(name) == _nameHash; }
        public int shortNameHash { get { return _nameHash; } }
        public int fullPathHash { get { return _nameHash; } }
        public int nameHash { get { return _nameHash; } }
        public float normalizedTime { get { return _normalizedTime; } }
        public float length { get { return _length; } }
        public bool loop { get { return false; } }
        public bool IsTag(string tag) { return false; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        private int _stateHash;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool applyRootMotion { get; set; }
        public bool isInitialized { get { return true; } }
        public int layerCount { get { return 1; } }

        /// <summary>
        /// string.GetHashCode gives values unlike Unity's fixed hash. On runtimes that randomize
        /// string hashing, it also gives a different value in each process, so a hash saved from
        /// another run may not match.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void Play(string stateName) { _stateHash = StringToHash(stateName); }
        public void Play(string stateName, int layer) { _stateHash = StringToHash(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { _stateHash = StringToHash(stateName); }
        public void Play(int stateNameHash) { _stateHash = stateNameHash; }
        public void Play(int stateNameHash, int layer) { _stateHash = stateNameHash; }
        public void Play(int stateNameHash, int layer, float normalizedTime) { _stateHash = stateNameHash; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }

        /// <summary>
        /// normalizedTime is always 0 and length always 1 here, while Unity reports the state's
        /// real progress and length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { _nameHash = _stateHash, _length = 1f }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetTrigger(string name) { _parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { _parameters[id] = true; }
        public void ResetTrigger(string name) { _parameters.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { _parameters.Remove(id); }
        public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { _parameters[id] = value; }
        public bool GetBool(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { _parameters[id] = value; }
        public int GetInteger(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { _parameters[id] = value; }
        public float GetFloat(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) && v is float ? (float)v : 0f; }
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool _playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public bool isPlaying { get { return _playing; } }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { _playing = clip != null; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
        public void UnPause() { _playing = clip != null; }
        /// <summary>
        /// Unity's AudioSource has no lastOneShot member; this stub records the clip there instead
        /// of playing it.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class ParticleSystem : Component
    {
        private bool _playing;

        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public float startDelay { get; set; }
        public float startRotation { get; set; }
        public float gravityModifier { get; set; }
        public int maxParticles { get; set; } = 1000;
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }
        public bool isPaused { get { return false; } }
        public bool isEmitting { get { return _playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            _playing = true;
            if (withChildren) foreach (ParticleSystem ps in ChildSystems()) ps._playing = true;
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            _playing = false;
            if (withChildren) foreach (ParticleSystem ps in ChildSystems()) ps._playing = false;
        }
        public void Pause() { Pause(true); }
        /// <summary>
        /// Pause only stops the system here, so isPaused stays false, whereas Unity keeps the
        /// system paused and reports isPaused as true.
        /// </summary>
        public void Pause(bool withChildren) { Stop(withChildren); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { time = 0f; }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { }
        public void Emit(int count) { }
        public bool IsAlive() { return _playing; }
        public bool IsAlive(bool withChildren) { return _playing; }

        private ParticleSystem[] ChildSystems() { return GetComponentsInChildren<ParticleSystem>(true); }
    }

    public enum WeightedMode
    {
        None = 0,
        In = 1,
        Out = 2,
        Both = 3
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this()
        {
            this.time = time;
            this.value = value;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value)
        {
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    // Evaluated as a cubic Hermite spline through its keys.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set
            {
                _keys = new List<Keyframe>(value ?? new Keyframe[0]);
                _keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return _keys.Count; } }
        public Keyframe this[int index] { get { return _keys[index]; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < _keys.Count && _keys[i].time < key.time) i++;
            if (i < _keys.Count && _keys[i].time == key.time) return -1;
            _keys.Insert(i, key);
            return i;
        }

        public void MoveKey(int index, Keyframe key)
        {
            _keys.RemoveAt(index);
            AddKey(key);
        }

        public void RemoveKey(int index) { _keys.RemoveAt(index); }

        /// <summary>
        /// preWrapMode and postWrapMode are ignored, so times before the first key or after the
        /// last clamp to the end values. Unity loops or ping-pongs there when those modes ask for
        /// it.
        /// </summary>
        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            Keyframe last = _keys[_keys.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < _keys.Count - 1; i++)
            {
                Keyframe a = _keys[i], b = _keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
