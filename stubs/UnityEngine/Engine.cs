// Stand-in for the Unity player loop: scenes, the frame order, MonoBehaviour messages by
// reflection, Invoke, coroutines and end-of-frame destroys. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class InvokeData
        {
            public MonoBehaviour m_Target;
            public string m_Method;
            public float m_Due;
            public float m_Rate;
        }

        static List<GameObject> s_Roots = new List<GameObject>();
        static List<GameObject> s_Kept = new List<GameObject>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Collider> s_Colliders = new List<Collider>();
        internal static List<Collider2D> s_Colliders2D = new List<Collider2D>();
        static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static List<InvokeData> s_Invokes = new List<InvokeData>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static Queue<Action> s_Messages = new Queue<Action>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static string s_ActiveScene = string.Empty;
        static string s_PendingScene;

        /// <summary>
        /// Builds a scene's objects by name; set by the host program.
        /// </summary>
        public static Action<string> SceneBuilder;
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Drops every object and all engine state, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in AllRoots())
            {
                MarkDestroyed(go);
            }
            s_Roots.Clear();
            s_Kept.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_Colliders2D.Clear();
            s_Destroys.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_Messages.Clear();
            s_ActiveScene = string.Empty;
            s_PendingScene = null;
            QuitRequested = false;
            Time.s_Time = 0;
            Input.s_Frames.Clear();
            Input.s_Current = new Touch[0];
            Physics.s_Pairs.Clear();
            PlayerPrefs.s_Data = null;
            SceneManager.sceneLoaded = null;
            Resources.s_Cache.Clear();
        }

        /// <summary>
        /// Loads the first scene, as the player does on launch (no sceneLoaded event).
        /// </summary>
        public static void LoadFirstScene(string name)
        {
            s_ActiveScene = name;
            SceneBuilder(name);
        }

        internal static void RequestScene(string name)
        {
            s_PendingScene = name;
        }

        /// <summary>
        /// Queues an action for the start of the next frame, as native callbacks arrive.
        /// </summary>
        public static void Post(Action action)
        {
            s_Messages.Enqueue(action);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            Time.s_Time += Time.deltaTime;
            if (s_PendingScene != null)
            {
                LoadPendingScene();
            }
            int messages = s_Messages.Count;
            for (int i = 0; i < messages; i++)
            {
                Guard(s_Messages.Dequeue());
            }
            Input.NextFrame();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.isActiveAndEnabled && !b.m_GameObject.m_Dying)
                {
                    b.m_Started = true;
                    Call(b, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame on its own fixed time step.
            Each("FixedUpdate");
            Physics.CheckTriggers();
            Each("Update");
            RunInvokes();
            RunCoroutines();
            RunDestroys();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    Call(b, message, null);
                }
            }
        }

        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            s_PendingScene = null;
            foreach (GameObject go in s_Roots.ToArray())
            {
                DestroyNow(go);
            }
            s_ActiveScene = name;
            SceneBuilder(name);
            if (SceneManager.sceneLoaded != null)
            {
                Guard(() => SceneManager.sceneLoaded(new Scene(name), LoadSceneMode.Single));
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        internal static IEnumerable<GameObject> AllRoots()
        {
            List<GameObject> all = new List<GameObject>(s_Kept);
            all.AddRange(s_Roots);
            return all;
        }

        /// <summary>
        /// Every live object, parents before children, kept objects first.
        /// </summary>
        public static List<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in AllRoots())
            {
                Walk(root.transform, list);
            }
            return list;
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children)
            {
                Walk(child, list);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go) && !s_Kept.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
            s_Kept.Remove(go);
        }

        internal static void KeepOnLoad(GameObject go)
        {
            if (go.transform.parent == null && s_Roots.Remove(go))
            {
                s_Kept.Add(go);
            }
        }

        /// <summary>
        /// Awakes every component of an object that has just become active in the hierarchy.
        /// </summary>
        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Awaken(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    Activated(child.gameObject);
                }
            }
        }

        internal static void Awaken(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed)
            {
                return;
            }
            c.m_Awoken = true;
            if (c is Collider)
            {
                s_Colliders.Add((Collider)c);
            }
            if (c is Collider2D)
            {
                s_Colliders2D.Add((Collider2D)c);
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                s_Behaviours.Add(b);
                // Unity calls OnEnable right after Awake for an enabled behaviour; this stub never
                // calls OnEnable.
                Call(b, "Awake", null);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo mi;
            if (!s_Methods.TryGetValue(key, out mi))
            {
                for (Type t = type; t != null && mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            mi = m;
                            break;
                        }
                    }
                }
                s_Methods[key] = mi;
            }
            return mi;
        }

        /// <summary>
        /// Calls a message on a behaviour by name, as Unity does; an exception is logged.
        /// </summary>
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo mi = Find(b.GetType(), name);
            if (mi == null)
            {
                return false;
            }
            object[] args = mi.GetParameters().Length == 1 ? new object[] { arg } : null;
            try
            {
                mi.Invoke(b, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeData { m_Target = b, m_Method = method, m_Due = Time.time + time, m_Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b)
        {
            s_Invokes.RemoveAll(i => i.m_Target == b);
        }

        static void RunInvokes()
        {
            foreach (InvokeData data in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(data) || data.m_Due > Time.time + 1e-4f)
                {
                    continue;
                }
                if (!Object.Alive(data.m_Target))
                {
                    s_Invokes.Remove(data);
                    continue;
                }
                if (data.m_Rate >= 0)
                {
                    data.m_Due += Math.Max(data.m_Rate, Time.deltaTime);
                }
                else
                {
                    s_Invokes.Remove(data);
                }
                if (!Call(data.m_Target, data.m_Method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + data.m_Target.GetType().Name + "." + data.m_Method + " couldn't be called.");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (!Step(co))
            {
                s_Coroutines.Add(co);
            }
            return co;
        }

        /// <summary>
        /// Runs a coroutine to its next yield; true when it has finished.
        /// </summary>
        static bool Step(Coroutine co)
        {
            try
            {
                if (co.m_Routine.MoveNext())
                {
                    co.m_Waiting = co.m_Routine.Current;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!Object.Alive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    s_Coroutines.Remove(co);
                    continue;
                }
                // Only an AsyncOperation is waited on. Any other yielded value, such as a nested
                // Coroutine, resumes the routine on the next frame, whereas Unity waits for a
                // nested coroutine to finish.
                AsyncOperation op = co.m_Waiting as AsyncOperation;
                if (op != null && !op.Settle())
                {
                    continue;
                }
                if (Step(co))
                {
                    s_Coroutines.Remove(co);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t <= 0 && obj is GameObject)
            {
                ((GameObject)obj).m_Dying = true;
            }
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in s_Destroys.ToArray())
            {
                if (pair.Value <= Time.time + 1e-4f)
                {
                    s_Destroys.Remove(pair);
                    if (Object.Alive(pair.Key))
                    {
                        if (pair.Key is GameObject)
                        {
                            DestroyNow((GameObject)pair.Key);
                        }
                        else if (pair.Key is Component)
                        {
                            DestroyComponent((Component)pair.Key);
                        }
                        else
                        {
                            pair.Key.m_Destroyed = true;
                        }
                    }
                }
            }
        }

        static void DestroyComponent(Component c)
        {
            // As in DestroyNow, OnDisable is never called here, unlike Unity.
            if (c is MonoBehaviour && c.m_Awoken)
            {
                Call((MonoBehaviour)c, "OnDestroy", null);
            }
            c.gameObject.m_Components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour)
            {
                s_Behaviours.Remove((MonoBehaviour)c);
            }
            if (c is Collider)
            {
                s_Colliders.Remove((Collider)c);
            }
            if (c is Collider2D)
            {
                s_Colliders2D.Remove((Collider2D)c);
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                // Unity calls OnDisable before OnDestroy on an active, enabled behaviour; this
                // stub calls only OnDestroy.
                if (c is MonoBehaviour && c.m_Awoken)
                {
                    Call((MonoBehaviour)c, "OnDestroy", null);
                }
                Forget(c);
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.transform);
            }
            RemoveRoot(go);
            go.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }
    }

    public static class Time
    {
        internal static float s_Time;

        /// <summary>
        /// This is fixed at one sixtieth of a second, so Time.time grows by exactly that amount
        /// each frame; Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return s_Time; } }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// This is always true for a base AsyncOperation in this stub; Unity's isDone reports
        /// whether the operation has actually finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }

        /// <summary>
        /// Waits (a bounded while) for work done off the frame loop, so a run does not depend on how
        /// fast frames go; true when done.
        /// </summary>
        internal virtual bool Settle()
        {
            return isDone;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        string m_Name;

        public Scene(string name)
        {
            m_Name = name;
        }

        public string name { get { return m_Name; } }
    }

    public static class SceneManager
    {
        public static UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Engine.s_ActiveScene); }

        /// <summary>
        /// Done at the end of the frame: the scene's root objects go, the named scene is built, then
        /// sceneLoaded is raised.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
