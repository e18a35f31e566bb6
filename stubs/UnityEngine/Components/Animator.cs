// Stand-in for UnityEngine.Animator and its state types: no pose is evaluated, but the animator
// keeps its parameters, its layers and the state each layer plays. A state's normalized time runs
// on the game clock (and through Update(dt)) at the animator's speed, one unit a second, as no
// clip lengths are known.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime;

        public int fullPathHash => m_FullPath;
        public float normalizedTime => m_NormalizedTime;

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        // No controller asset is loaded, so it holds no clips.
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        class LayerState
        {
            public int fullPath, shortName;
            public float startNormalized, startTime, manual;
        }

        readonly Dictionary<int, object> mValues = new Dictionary<int, object>();
        readonly List<AnimatorControllerParameter> mParameters = new List<AnimatorControllerParameter>();
        readonly List<string> mLayers = new List<string> { "Base Layer" };
        readonly Dictionary<int, LayerState> mStates = new Dictionary<int, LayerState>();
        float mSpeed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool isInitialized => runtimeAnimatorController != null && isActiveAndEnabled;
        public int layerCount => mLayers.Count;
        public AnimatorControllerParameter[] parameters => mParameters.ToArray();
        public float playbackTime { get; set; }

        public float speed
        {
            get => mSpeed;
            set
            {
                // Fold the time run so far into each state before the rate changes.
                foreach (var s in mStates.Values) { s.startNormalized = Normalized(s); s.startTime = Time.time; s.manual = 0f; }
                mSpeed = value;
            }
        }

        // Hash of a state or parameter name: CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            var b = Encoding.UTF8.GetBytes(name ?? string.Empty);
            return (int)PngCodec.Crc32(b, 0, b.Length);
        }

        void Set(string name, object value)
        {
            int h = StringToHash(name);
            if (!mValues.ContainsKey(h)) mParameters.Add(new AnimatorControllerParameter { name = name });
            mValues[h] = value;
        }

        T Get<T>(string name) => mValues.TryGetValue(StringToHash(name), out var v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetInteger(int id, int value) => mValues[id] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);
        public void SetTrigger(int id) => mValues[id] = true;
        public void ResetTrigger(string name) => Set(name, false);

        public int GetLayerIndex(string layerName)
        {
            int i = mLayers.IndexOf(layerName);
            if (i < 0) { mLayers.Add(layerName); i = mLayers.Count - 1; }
            return i;
        }

        // No controller asset lists the states, so every state is taken to exist.
        public bool HasState(int layerIndex, int stateID) => layerIndex >= 0 && layerIndex < mLayers.Count;

        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (layer < 0) layer = 0;
            string shortName = stateName ?? string.Empty;
            string fullPath = shortName.Contains('.') ? shortName : mLayers[Math.Min(layer, mLayers.Count - 1)] + "." + shortName;
            if (shortName.Contains('.')) shortName = shortName.Substring(shortName.LastIndexOf('.') + 1);
            Enter(layer, StringToHash(fullPath), StringToHash(shortName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Enter(layer < 0 ? 0 : layer, stateNameHash, stateNameHash, normalizedTime);

        void Enter(int layer, int fullPath, int shortName, float normalizedTime)
        {
            mStates.TryGetValue(layer, out var old);
            bool same = old != null && (old.fullPath == fullPath || old.shortName == shortName);
            float start = !float.IsNegativeInfinity(normalizedTime) ? normalizedTime : same ? Normalized(old) : 0f;
            mStates[layer] = new LayerState { fullPath = fullPath, shortName = shortName, startNormalized = start, startTime = Time.time };
        }

        float Normalized(LayerState s) => s.startNormalized + ((Time.time - s.startTime) + s.manual) * mSpeed;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!mStates.TryGetValue(layerIndex, out var s)) return new AnimatorStateInfo();
            return new AnimatorStateInfo { m_FullPath = s.fullPath, m_Name = s.shortName, m_NormalizedTime = Normalized(s) };
        }

        public void Update(float deltaTime)
        {
            foreach (var s in mStates.Values) s.manual += deltaTime;
        }

        // Back to the default state with the parameters kept, as the engine rebinds.
        public void Rebind() => mStates.Clear();
    }
}
