// Stand-in for the Unity engine (UnityEngine): transforms, time, coroutines and the frame step
// that the example and the tests call to let time pass. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 world = position;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return gameObject;
            foreach (Transform child in m_children.ToList())
                foreach (GameObject g in child.Hierarchy())
                    yield return g;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator m_routine;
        private float m_wait;
        internal bool m_done;

        internal Coroutine(IEnumerator routine) { m_routine = routine; }

        internal void Advance(float deltaTime)
        {
            m_wait -= deltaTime;
            if (m_done || m_wait > 0f)
                return;
            m_done = !m_routine.MoveNext();
            m_wait = !m_done && m_routine.Current is WaitForSeconds w ? w.m_seconds : 0f;
        }
    }

    /// <summary>
    /// The engine's frame loop: Start once, then Update, then the coroutines, for every active
    /// script. The host and the tests call Step to let time pass.
    /// </summary>
    public static class Engine
    {
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            foreach (Component c in Live())
            {
                if (!c.m_started && c)
                {
                    c.m_started = true;
                    c.Call("Start");
                }
            }
            foreach (Component c in Live())
                if (c)
                    c.Call("Update");
            foreach (Component c in Live())
            {
                foreach (Coroutine routine in c.m_coroutines.ToList())
                    if (c)
                        routine.Advance(deltaTime);
                c.m_coroutines.RemoveAll(r => r.m_done);
            }
        }

        /// <summary>
        /// Steps the frames that make up the given seconds.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 0.1f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += deltaTime)
                Step(deltaTime);
        }

        private static List<Component> Live()
        {
            return GameObject.s_all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Where the game saves; the PERSISTENT_DATA_PATH variable points it elsewhere.
        /// </summary>
        public static string persistentDataPath => System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gungeon-save");
    }
}
