// Stand-in for the engine's player loop (engine not available here): the host calls Step().
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<Object> s_pendingDestroy = new List<Object>();
        internal static long s_fixedPasses;

        static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        static readonly List<Task> s_tracked = new List<Task>();
        static readonly object s_trackLock = new object();
        static bool s_quitSent;

        // Seconds of game time one Step advances (before Time.timeScale).
        public static float FrameStep { get; set; } = 0.02f;

        // Longest real time a Step waits for tracked tasks.
        public static TimeSpan TrackTimeout { get; set; } = TimeSpan.FromSeconds(10);

        // Raised each frame between FixedUpdate and Update (plug-in dispatchers, tweens).
        public static event Action Updating;

        // Raised by Reset(), for stand-ins that keep their own static state.
        public static event Action Resetting;

        // The next Step waits (bounded) for this task before running the frame.
        public static void Track(Task task)
        {
            if (task == null)
            {
                return;
            }
            lock (s_trackLock)
            {
                s_tracked.Add(task);
            }
        }

        // Runs a callback on the main thread during the next Step (thread-safe).
        public static void Post(Action action)
        {
            if (action != null)
            {
                s_posted.Enqueue(action);
            }
        }

        // One frame of the player loop.
        public static void Step()
        {
            WaitForTracked();
            DrainPosted();
            // Each frame advances game time by the fixed FrameStep rather than by measured
            // wall-clock time as in Unity, so frame timing is the same from run to run.
            Time.Advance(FrameStep);

            RunStarts();
            RunFixed();
            // As Unity's mouse events: the collider under the mouse (the main camera's ray) gets OnMouseOver.
            RaycastHit hit;
            // Only OnMouseOver is sent, and only while a main camera exists; Unity also sends
            // OnMouseEnter, OnMouseExit, OnMouseDown, OnMouseUp and OnMouseDrag.
            if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                hit.collider.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
            }
            try
            {
                Updating?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            CallAll("Update");
            Coroutines.Resume(true, false, false);
            RunInvokes();
            CallAll("LateUpdate");
            Coroutines.Resume(false, true, false);
            ProcessDestroys();
            if (Application.QuitRequested && !s_quitSent)
            {
                s_quitSent = true;
                CallAll("OnApplicationQuit", false);
            }
            SceneManager.ProcessLoads();
            ProcessDestroys();
            Input.EndFrame();
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        static void WaitForTracked()
        {
            Task[] tasks;
            lock (s_trackLock)
            {
                s_tracked.RemoveAll(t => t.IsCompleted);
                tasks = s_tracked.ToArray();
            }
            if (tasks.Length == 0)
            {
                return;
            }
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                Task.WaitAll(tasks, TrackTimeout);
            }
            catch (AggregateException)
            {
                // Faulted tasks are the caller's business; they are done either way.
            }
            lock (s_trackLock)
            {
                s_tracked.RemoveAll(t => t.IsCompleted);
            }
            // Let continuations that post callbacks get queued.
            while (watch.Elapsed < TimeSpan.FromMilliseconds(10) && s_posted.IsEmpty)
            {
                System.Threading.Thread.Sleep(1);
            }
        }

        static void DrainPosted()
        {
            int count = s_posted.Count;
            while (count-- > 0 && s_posted.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started && mb.m_enabledState && !mb.m_destroyed)
                {
                    mb.m_started = true;
                    if (Messages.Call(mb, "Start") is System.Collections.IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void RunFixed()
        {
            float step = Time.fixedDeltaTime;
            if (step <= 0f)
            {
                return;
            }
            while (Time.s_fixedTime + step <= Time.s_time + Coroutines.Epsilon)
            {
                Time.s_fixedTime += step;
                Time.s_inFixedStep = true;
                try
                {
                    CallAll("FixedUpdate");
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
                Physics.StepFrame();
                s_fixedPasses++;
                Coroutines.Resume(false, false, true);
            }
        }

        // Calls a message on every started, enabled script of an active object.
        static void CallAll(string message, bool startedOnly = true)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_enabledState && !mb.m_destroyed && (mb.m_started || !startedOnly))
                {
                    Messages.Call(mb, message);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e))
                {
                    continue;
                }
                if (!Object.IsAlive(e.Target))
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (Time.s_time < e.Due - Coroutines.Epsilon)
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                if (e.Target.m_gameObject.IsLive)
                {
                    Messages.Call(e.Target, e.Method);
                }
            }
        }

        internal static void ProcessDestroys()
        {
            for (int guard = 0; s_pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    o.m_pendingDestroy = false;
                    Object.DestroyImmediate(o);
                }
            }
        }

        // Destroys every object and clears the engine's state; random numbers start from one seed,
        // so runs repeat.
        public static void Reset()
        {
            foreach (Transform root in Transform.s_roots.ToArray())
            {
                try
                {
                    Object.DestroyImmediate(root.m_gameObject);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
            Transform.s_roots.Clear();
            GameObject.s_all.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            while (s_posted.TryDequeue(out _))
            {
            }
            lock (s_trackLock)
            {
                s_tracked.Clear();
            }
            s_fixedPasses = 0;
            s_quitSent = false;
            Lifecycle.s_defer = 0;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            Screen.Reset();
            Debug.Reset();
            // Unity does not start Random from a fixed seed on launch; this stub reseeds with 0 on
            // every Reset.
            Random.InitState(0);
            try
            {
                Resetting?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
