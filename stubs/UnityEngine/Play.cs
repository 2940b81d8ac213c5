// Stand-in for the Unity engine: animator states, constraints, nav agents, audio and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's animator, audio, camera, constraint and navigation classes; the animator,
    /// both constraints and the agent update in ITick.Tick.
    /// </summary>
    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Parameters, and the host's controller: states entered by their trigger.</summary>
    public class Animator : Behaviour, ITick
    {
        class State
        {
            public float Length;
            public string[] Events;
            public StateMachineBehaviour[] Behaviours;
        }

        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly List<string> m_triggers = new List<string>();
        readonly Dictionary<string, State> m_states = new Dictionary<string, State>();
        State m_current;
        float m_enteredAt;

        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public void SetFloat(string name, float value) => m_floats[name] = value;
        public void SetTrigger(string name) => m_triggers.Add(name);

        /// <summary>The host declares a state: the trigger that enters it, its length, its animation events and behaviours.</summary>
        public void AddState(string trigger, float length, string[] events, params StateMachineBehaviour[] behaviours) =>
            m_states[trigger] = new State { Length = length, Events = events, Behaviours = behaviours };

        /// <summary>Entering calls OnStateEnter and sends the events; after the length, OnStateExit.</summary>
        void ITick.Tick()
        {
            if (m_current != null && Time.time >= m_enteredAt + m_current.Length - 1e-4f)
                Exit();
            string[] triggers = m_triggers.ToArray();
            m_triggers.Clear();
            foreach (string trigger in triggers)
                if (m_states.TryGetValue(trigger, out State state))
                {
                    Exit();
                    m_current = state;
                    m_enteredAt = Time.time;
                    foreach (StateMachineBehaviour behaviour in state.Behaviours)
                        behaviour.OnStateEnter(this, default, 0);
                    foreach (string ev in state.Events)
                        gameObject.SendMessage(ev);
                }
        }

        void Exit()
        {
            State state = m_current;
            m_current = null;
            foreach (StateMachineBehaviour behaviour in state?.Behaviours ?? new StateMachineBehaviour[0])
                behaviour.OnStateExit(this, default, 0);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of samples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool m_playing;
        [NonSerialized] double m_startedAt;

        public AudioClip clip { get; set; }

        /// <summary>From Play until Stop or until the clip's length has passed.</summary>
        public bool isPlaying => m_playing && clip != null && isActiveAndEnabled && Time.s_time < m_startedAt + clip.length - 1e-6;

        public void Play()
        {
            m_playing = true;
            m_startedAt = Time.s_time;
        }

        public void Stop() => m_playing = false;
    }

    /// <summary>A perspective camera, field of view 60, on a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.s_all.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        /// <summary>
        /// Unlike Unity, which uses this camera's field of view and the real screen size, this stub
        /// always assumes a 60-degree vertical view on a 1920x1080 screen.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(30 * Mathf.Deg2Rad);
            var local = new Vector3((position.x / 1920 * 2 - 1) * tan * 1920 / 1080, (position.y / 1080 * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }
}

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4
    }

    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    /// <summary>Each frame the transform takes the first source's position and rotation.</summary>
    public class ParentConstraint : Behaviour, ITick
    {
        readonly List<ConstraintSource> m_sources = new List<ConstraintSource>();

        public bool constraintActive { get; set; }

        public int AddSource(ConstraintSource source)
        {
            m_sources.Add(source);
            return m_sources.Count - 1;
        }

        public void RemoveSource(int index) => m_sources.RemoveAt(index);

        /// <summary>
        /// Only the first source is used and its weight is ignored; Unity blends all sources by
        /// weight and applies their offsets.
        /// </summary>
        void ITick.Tick()
        {
            if (constraintActive && m_sources.Count > 0 && m_sources[0].sourceTransform)
                transform.SetPositionAndRotation(m_sources[0].sourceTransform.position, m_sources[0].sourceTransform.rotation);
        }
    }

    /// <summary>Each frame the position takes the source's plus the offset on the axes that are set.</summary>
    public class PositionConstraint : Behaviour, ITick
    {
        readonly List<ConstraintSource> m_sources = new List<ConstraintSource>();

        public bool constraintActive { get; set; }
        public Vector3 translationOffset { get; set; }
        public Axis translationAxis { get; set; } = Axis.X | Axis.Y | Axis.Z;

        public int AddSource(ConstraintSource source)
        {
            m_sources.Add(source);
            return m_sources.Count - 1;
        }

        /// <summary>
        /// Here too only the first source counts, whatever its weight, unlike Unity's blend of all
        /// sources.
        /// </summary>
        void ITick.Tick()
        {
            if (!constraintActive || m_sources.Count == 0 || !m_sources[0].sourceTransform)
                return;
            Vector3 target = m_sources[0].sourceTransform.position + translationOffset, p = transform.position;
            transform.position = new Vector3(
                translationAxis.HasFlag(Axis.X) ? target.x : p.x,
                translationAxis.HasFlag(Axis.Y) ? target.y : p.y,
                translationAxis.HasFlag(Axis.Z) ? target.z : p.z);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination on the floor's plane, facing its way; no path finding.</summary>
    public class NavMeshAgent : Behaviour, ITick
    {
        [NonSerialized] Vector3? m_destination;

        public float speed { get; set; } = 3.5f;

        /// <summary>
        /// Unity's agent plans a path over the NavMesh and can return false; this stub only stores
        /// the target, always returns true, and Tick walks straight at it.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (enabled)
                transform.position += offset;
        }

        void ITick.Tick()
        {
            if (!enabled || m_destination == null)
                return;
            Vector3 p = transform.position, way = m_destination.Value - p;
            way.y = 0;
            if (way.magnitude < 1e-4f)
                return;
            float step = Math.Min(speed * Time.deltaTime, way.magnitude);
            transform.SetPositionAndRotation(p + way.normalized * step, Quaternion.LookRotation(way));
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
