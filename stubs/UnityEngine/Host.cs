// Stand-in for the Unity engine (UnityEngine): not the real engine, a plain stand-in. Host is the
// engine's frame loop, which a host program (the example, a test) drives: it lays out a level in
// code, then steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>Scaled seconds since the start; Invoke and WaitForSeconds count on it.</summary>
        internal static double now;
        internal static int frame;
        const double Early = 1e-5;

        /// <summary>Called by Application.LoadLevel with the level's name, after the old scene is gone, to lay out the new one.</summary>
        public static Action<string> LevelLoaded;

        class Routine
        {
            public MonoBehaviour behaviour;
            public IEnumerator steps;
            public double wakeAt;
            public int frame;
        }

        /// <summary>One frame: Awake, Start, physics, Update, due Invokes, coroutines, async loads, then the frame's destroys.</summary>
        public static void Frame(float seconds = 1 / 60f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            frame++;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live.Where(b => !b.awoken && Runs(b, false)))
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            foreach (var b in live.Where(b => !b.started))
            {
                if (!b.awoken || !Runs(b, true)) continue;
                b.started = true;
                if (Call(b, "Start", null) is IEnumerator steps) StartRoutine(b, steps);
            }
            // Physics steps exactly once a frame with that frame's deltaTime, unlike Unity, which
            // runs its fixed 0.02 s step zero or more times a frame before Update.
            Physics2D.Step();
            foreach (var b in live)
            {
                if (b.started && Runs(b, true)) Call(b, "Update", null);
            }
            foreach (var invoke in invokes.Where(i => i.due <= now + Early).OrderBy(i => i.due).ToArray())
            {
                invokes.Remove(invoke);
                if (!invoke.behaviour.destroyed) Call(invoke.behaviour, invoke.method, null);
            }
            foreach (var routine in routines.ToArray())
            {
                if (routine.frame == frame || routine.wakeAt > now + Early) continue;
                // A coroutine whose object is inactive is only held here and resumes once the
                // object is active again, unlike Unity, which stops a coroutine when its object is
                // deactivated.
                if (routine.behaviour.destroyed) routines.Remove(routine);
                else if (Runs(routine.behaviour, false)) Step(routine);
            }
            foreach (var load in loads.ToArray()) load.Step();
            foreach (var obj in destroys.ToArray()) Kill(obj);
            destroys.Clear();
            Input.EndFrame();
        }

        /// <summary>Frames of 1/60 s until that many unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame();
        }

        /// <summary>Empties the scene, sets timeScale to 1 and clears input and Unity's PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var obj in objects.ToArray()) Kill(obj);
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            loads.Clear();
            LevelLoaded = null;
            Application.loadedLevelName = "";
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.values.Clear();
        }

        static bool Runs(MonoBehaviour b, bool needsEnabled) => !b.destroyed && b.gameObject.activeInHierarchy && (b.enabled || !needsEnabled);

        internal static void Load(string level)
        {
            foreach (var obj in objects.ToArray()) Kill(obj);
            loads.Clear();
            Application.loadedLevelName = level;
            LevelLoaded?.Invoke(level);
        }

        internal static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (var component in g.components.ToArray()) Kill(component);
                g.transform.parent = null;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && c is not Transform)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour b) Call(b, "OnDestroy", null);
            }
            else if (obj is Transform t)
            {
                t.destroyed = true;
            }
        }

        internal static void StartRoutine(MonoBehaviour behaviour, IEnumerator steps)
        {
            var routine = new Routine { behaviour = behaviour, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.wakeAt = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>Calls the named method of the behaviour's class or a base class, public or not, with value when it takes one.</summary>
        internal static object Call(MonoBehaviour behaviour, string name, object value)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method is null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method is null) return null;
            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
