// Stand-in for Unity's native player loop (it has no script API; this is the engine side): the host and
// the tests drive frames with RunFrame, post work from other threads, deliver keys and application events,
// and Reset everything between tests. RunFrame runs posted actions, Start, Update, coroutines, Invoke, then deferred
// destroys.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
            internal float Rate;
            internal bool Cancelled;
        }

        private static readonly object Gate = new object();
        private static readonly List<Action> Posted = new List<Action>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<GameObject> RootList = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<Exception> ExceptionList = new List<Exception>();
        private static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> Methods =
            new ConcurrentDictionary<(Type, string, int), MethodInfo>();
        private static int mainThreadId = -1;

        // Root objects of the scene in creation order.
        public static IReadOnlyList<GameObject> Roots
        {
            get { return RootList.ToArray(); }
        }

        public static int FrameCount { get; private set; }

        public static bool QuitRequested { get; private set; }

        // Raised by Application.Quit.
        public static event Action Quitting;

        // Exceptions thrown by scripts called from the loop (they are also logged, as Unity does).
        public static IReadOnlyList<Exception> Exceptions
        {
            get
            {
                lock (Gate)
                {
                    return ExceptionList.ToArray();
                }
            }
        }

        public static bool IsMainThread
        {
            get { return mainThreadId == -1 || mainThreadId == Environment.CurrentManagedThreadId; }
        }

        public static void SetMainThread()
        {
            mainThreadId = Environment.CurrentManagedThreadId;
        }

        // Queues an action for the start of the next frame; safe from any thread.
        public static void Post(Action action)
        {
            lock (Gate)
            {
                Posted.Add(action);
            }
        }

        internal static void OnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        /// <summary>
        /// Unlike Unity's loop, no FixedUpdate, LateUpdate or OnGUI message is ever sent; only
        /// Start and Update reach the scripts.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            if (mainThreadId == -1)
            {
                SetMainThread();
            }
            FrameCount++;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Action[] actions;
            lock (Gate)
            {
                actions = Posted.ToArray();
                Posted.Clear();
            }
            foreach (Action action in actions)
            {
                Guard(action);
            }
            MonoBehaviour[] live = Behaviours.ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.destroyed && b.enabledState && !b.started)
                {
                    b.started = true;
                    if (SendMessage(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(b, routine, "Start");
                    }
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (!b.destroyed && b.enabledState && b.started)
                {
                    SendMessage(b, "Update");
                }
            }
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (!c.Done && IsReady(c))
                {
                    Step(c);
                }
            }
            Coroutines.RemoveAll(c => c.Done);
            foreach (InvokeEntry e in Invokes.ToArray())
            {
                if (e.Cancelled || e.Owner.destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Due)
                {
                    continue;
                }
                if (e.Rate < 0f)
                {
                    e.Cancelled = true;
                }
                else
                {
                    e.Due = e.Rate > 0f ? e.Due + e.Rate : Time.time + 1e-6f;
                }
                if (FindMethod(e.Owner.GetType(), e.Method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                SendMessage(e.Owner, e.Method);
            }
            Invokes.RemoveAll(e => e.Cancelled);
            while (true)
            {
                Object[] doomed;
                lock (Gate)
                {
                    doomed = DestroyQueue.ToArray();
                    DestroyQueue.Clear();
                }
                if (doomed.Length == 0)
                {
                    break;
                }
                foreach (Object o in doomed)
                {
                    Guard(() => Object.DestroyImmediate(o));
                }
            }
            Behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        // Destroys everything without messages and clears every queue and static of the stand-in.
        public static void Reset()
        {
            SetMainThread();
            foreach (GameObject go in RootList.ToArray())
            {
                go.Forget();
            }
            RootList.Clear();
            Behaviours.Clear();
            foreach (Coroutine c in Coroutines)
            {
                c.Done = true;
            }
            Coroutines.Clear();
            Invokes.Clear();
            lock (Gate)
            {
                Posted.Clear();
                DestroyQueue.Clear();
                ExceptionList.Clear();
            }
            FrameCount = 0;
            QuitRequested = false;
            Quitting = null;
            Time.ResetClock();
            Input.Clear();
            PlayerPrefs.ResetCache();
            Application.ResetState();
            Debug.ResetState();
        }

        // Makes Input.GetKeyDown true for this key during the next RunFrame only.
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void PressKey(string keyName)
        {
            Input.Press(Input.ParseKey(keyName));
        }

        public static void SendApplicationPause(bool paused)
        {
            SendToActive("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focused)
        {
            SendToActive("OnApplicationFocus", focused);
        }

        private static void SendToActive(string message, bool value)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    SendMessage(b, message, value);
                }
            }
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            Quitting?.Invoke();
        }

        internal static void Register(MonoBehaviour b)
        {
            Behaviours.Add(b);
        }

        internal static void AddRoot(GameObject go)
        {
            RootList.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            RootList.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return RootList.IndexOf(go);
        }

        internal static void MoveRoot(GameObject go, int index)
        {
            if (RootList.Remove(go))
            {
                RootList.Insert(Math.Clamp(index, 0, RootList.Count), go);
            }
        }

        // Every object in hierarchy order; with activeOnly, inactive objects and their subtrees are skipped.
        internal static IEnumerable<GameObject> AllObjects(bool activeOnly)
        {
            var stack = new Stack<Transform>();
            GameObject[] roots = RootList.ToArray();
            for (int i = roots.Length - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.destroyed || (activeOnly && !t.gameObject.activeSelf))
                {
                    continue;
                }
                yield return t.gameObject;
                Transform[] children = t.Children();
                for (int i = children.Length - 1; i >= 0; i--)
                {
                    stack.Push(children[i]);
                }
            }
        }

        internal static void QueueDestroy(Object o)
        {
            lock (Gate)
            {
                if (!DestroyQueue.Contains(o))
                {
                    DestroyQueue.Add(o);
                }
            }
        }

        internal static void RecordException(Exception e)
        {
            lock (Gate)
            {
                ExceptionList.Add(e);
            }
            Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }

        // Runs a script's action; an exception is logged and recorded and the frames go on, as in Unity.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                RecordException(e);
            }
        }

        // Calls a method by name on a behaviour, at any access level, declared in its class or a base class.
        // Returns its result; a missing method is skipped. Exceptions are logged, as Unity does.
        internal static object SendMessage(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                RecordException(e.InnerException);
            }
            catch (Exception e)
            {
                RecordException(e);
            }
            return null;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            return Methods.GetOrAdd((type, name, argCount), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == key.Item2 && m.GetParameters().Length == key.Item3 && !m.ContainsGenericParameters)
                        {
                            return m;
                        }
                    }
                }
                return null;
            });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine(owner, methodName);
            if (!IsMainThread)
            {
                Post(() => BeginCoroutine(co, routine));
                return co;
            }
            BeginCoroutine(co, routine);
            return co;
        }

        internal static void BeginCoroutine(Coroutine co, IEnumerator routine)
        {
            if (routine == null || co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy)
            {
                if (routine != null)
                {
                    Debug.LogError("Coroutine couldn't be started because the game object '" + co.Owner.name + "' is inactive!");
                }
                co.Done = true;
                return;
            }
            co.Stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
        }

        private static bool IsReady(Coroutine c)
        {
            if (FrameCount <= c.YieldFrame)
            {
                return false;
            }
            switch (c.Waiting)
            {
                case WaitForSeconds _:
                    return Time.time >= c.ResumeTime;
                case Coroutine inner:
                    return inner.Done;
                case WWW www:
                    return www.isDone;
                // Any other yielded value, null included, resumes at the next frame's coroutine
                // pass, so an end-of-frame or fixed-update wait from Unity acts here as a plain
                // one-frame wait, where Unity would resume WaitForEndOfFrame later in the same
                // frame.
                default:
                    return true;
            }
        }

        // Runs the coroutine up to its next yield; a nested iterator runs at once, inside it.
        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Stack.Count == 0 || c.Owner.destroyed)
                {
                    c.Done = true;
                    return;
                }
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    RecordException(e);
                    c.Done = true;
                    return;
                }
                if (c.Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = yielded;
                c.YieldFrame = FrameCount;
                if (yielded is WaitForSeconds wait)
                {
                    c.ResumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Coroutines)
            {
                if (ReferenceEquals(c.Owner, owner) && match(c))
                {
                    c.Done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (owner.destroyed)
            {
                return;
            }
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + Math.Max(0f, delay), Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in Invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in Invokes.ToArray())
            {
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && e.Method == method)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
