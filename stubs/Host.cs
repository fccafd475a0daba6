// Stand-in of the game engine's player loop, and the host's own calls (not engine API) that let a
// program drive it: reset, register scene builders, the script order and the layer settings, load a
// scene, set the frame time, run frames, set touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        // A frame's time; the fixed steps keep to FixedStep, so a shorter frame may have none.
        public static float FrameTime = FixedStep;
        internal const float FixedStep = 0.02f;

        // Back to a fresh state: no objects, prefs, scenes, touches or ads, time 0.
        public static void Reset() => World.Reset();

        public static void Register(string sceneName, Action build) => World.builders[sceneName] = build;

        // The project's script execution order: scripts of a lower order run first in each pass.
        public static void Order(Type script, int order) => World.order[script] = order;

        // The project's layer settings: colliders on these two layers never meet.
        public static void IgnoreLayers(int layer1, int layer2) => Physics2D.IgnoreLayers(layer1, layer2);

        public static void Load(string sceneName) => World.Load(sceneName);

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) World.Frame();
        }

        public static void Run(float seconds) => Frames((int)Math.Round(seconds / FrameTime));

        // A finger down at a screen position; it stays held until Up.
        public static void Touch(int fingerId, float x, float y) => World.SetFinger(fingerId, new Vector2(x, y), TouchPhase.Began);
        public static void Move(int fingerId, float x, float y) => World.SetFinger(fingerId, new Vector2(x, y), TouchPhase.Moved);
        public static void Up(int fingerId)
        {
            int i = World.fingers.FindIndex(f => f.fingerId == fingerId);
            if (i >= 0) World.SetFinger(fingerId, World.fingers[i].position, TouchPhase.Ended);
        }

        // Keeps an object out of the scene, never run, until it is instantiated.
        public static void Prefab(GameObject go)
        {
            foreach (GameObject g in go.transform.SelfAndDescendants())
            {
                g.prefab = true;
                World.objects.Remove(g);
            }
        }

        // What an animator controller does: runs the behaviour when the state is entered.
        public static void AttachState(Animator animator, string state, StateMachineBehaviour behaviour)
        {
            if (!animator.behaviours.TryGetValue(state, out var list)) animator.behaviours[state] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        // A transition of an animator controller: in state from, the bool turning true enters state to.
        public static void Transition(Animator animator, string from, string parameter, string to) =>
            animator.transitions.Add((from, parameter, to));
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly Dictionary<Type, int> order = new Dictionary<Type, int>();
        internal static readonly List<Touch> fingers = new List<Touch>();
        internal static List<Touch> touches = new List<Touch>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(UnityEngine.Object obj, double at)> destroys = new List<(UnityEngine.Object, double)>();
        internal static string sceneName = "", pendingScene;
        static bool building;
        static int frame;
        static double clock, fixedClock;

        internal static GameObject[] Live() => objects.ToArray();

        internal static void Reset()
        {
            foreach (GameObject g in Live()) DestroyNow(g);
            objects.Clear();
            builders.Clear();
            order.Clear();
            fingers.Clear();
            touches.Clear();
            coroutines.Clear();
            destroys.Clear();
            PlayerPrefs.ints.Clear();
            ChartboostSDK.Chartboost.cached.Clear();
            Physics2D.Reset(true);
            UnityEngine.Random.InitState(0);
            sceneName = "";
            pendingScene = null;
            clock = fixedClock = 0;
            Host.FrameTime = Host.FixedStep;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        internal static void SetFinger(int id, Vector2 position, TouchPhase phase)
        {
            int i = fingers.FindIndex(f => f.fingerId == id);
            var t = new Touch { fingerId = id, position = position, phase = phase };
            if (i < 0) fingers.Add(t); else fingers[i] = t;
        }

        internal static void Load(string name)
        {
            foreach (GameObject g in Live().Where(g => !g.transform.root.gameObject.kept)) DestroyNow(g);
            Physics2D.Reset();
            destroys.RemoveAll(d => d.obj.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            sceneName = name;
            pendingScene = null;
            var before = new HashSet<GameObject>(objects);
            if (builders.TryGetValue(name, out Action build))
            {
                building = true;
                try { build(); }
                finally { building = false; }
            }
            foreach (GameObject g in Live().Where(g => !before.Contains(g) && g.activeInHierarchy)) WakeOwn(g);
        }

        internal static void Frame()
        {
            frame++;
            float dt = Host.FrameTime * Time.timeScale;
            clock += dt;
            Time.time = (float)clock;
            touches = fingers.ToList();

            while (dt > 0 && fixedClock + Host.FixedStep <= clock + 1e-6)
            {
                fixedClock += Host.FixedStep;
                Time.deltaTime = Host.FixedStep;
                Each("FixedUpdate");
                Physics2D.Step(Host.FixedStep);
            }
            Time.deltaTime = dt;
            Each("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.startFrame != frame && (co.waitUntil < 0 || clock + 1e-4 >= co.waitUntil)) Advance(co);
            }
            Each("LateUpdate");

            foreach (var d in destroys.Where(d => d.at <= clock + 1e-4).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            for (int i = fingers.Count - 1; i >= 0; i--)
            {
                Touch t = fingers[i];
                if (t.phase == TouchPhase.Ended) fingers.RemoveAt(i);
                else fingers[i] = new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary };
            }
            touches = new List<Touch>();
            if (pendingScene != null) Load(pendingScene);
        }

        static void Each(string message)
        {
            var scripts = Live().SelectMany(g => g.components.OfType<MonoBehaviour>())
                .OrderBy(mb => order.TryGetValue(mb.GetType(), out int o) ? o : 0).ToList();
            foreach (MonoBehaviour mb in scripts)
            {
                GameObject g = mb.gameObject;
                if (!mb.awoken || !mb.enabled || mb.destroyed || !g.activeInHierarchy) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                    if (!mb.enabled || mb.destroyed || !g.activeInHierarchy) continue;
                }
                Call(mb, message);
            }
        }

        // As the engine does, a fault in one script is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string message, object arg = null)
        {
            try { return mb.Send(message, arg); }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {mb.GetType().Name}.{message}: {e.InnerException.Message}");
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.startFrame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{e.GetType().Name} in a coroutine of {co.owner.GetType().Name}: {e.Message}");
                more = false;
            }
            if (!more) { co.done = true; return; }
            // Only WaitForSeconds delays a coroutine here, timed on the scaled clock. Any other
            // yielded value, including a nested coroutine or WaitForFixedUpdate, resumes on the
            // next frame. Unity instead waits for the nested routine to finish, or for the next
            // fixed step.
            co.waitUntil = co.routine.Current is WaitForSeconds w ? clock + w.seconds : -1;
        }

        internal static void Added(Component c)
        {
            if (!building && !c.gameObject.prefab && c.gameObject.activeInHierarchy) WakeComponent(c);
        }

        static void WakeOwn(GameObject g)
        {
            foreach (Component c in g.components.ToList()) WakeComponent(c);
        }

        static void WakeComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
            }
            else c.Woken();
        }

        internal static void Wake(GameObject go)
        {
            if (building || go.prefab) return;
            foreach (GameObject g in go.transform.SelfAndDescendants().Where(g => g.activeInHierarchy).ToList()) WakeOwn(g);
        }

        internal static void Sleep(GameObject go)
        {
            var asleep = new HashSet<GameObject>(go.transform.SelfAndDescendants().Where(g => g == go || g.activeSelf));
            foreach (GameObject g in asleep)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && m.enabled).ToList())
                    Call(mb, "OnDisable");
            coroutines.RemoveAll(c => asleep.Contains(c.owner.gameObject));
        }

        internal static void ScheduleDestroy(UnityEngine.Object obj, float t) => destroys.Add((obj, clock + t));

        static void DestroyNow(UnityEngine.Object obj)
        {
            if (obj.destroyed) return;
            // Destroying here sends no OnDisable or OnDestroy to the object's scripts, unlike
            // Unity, which calls both on scripts that have woken.
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in go.transform.SelfAndDescendants().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static T Clone<T>(T original, Action<Transform> place) where T : UnityEngine.Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = CopyTree(source, null);
            copy.name = source.name + "(Clone)";
            place?.Invoke(copy.transform);
            if (copy.activeInHierarchy) Wake(copy);
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        static GameObject CopyTree(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeSelf = source.activeSelf;
            go.transform.SetParent(parent);
            go.transform.CopyLocal(source.transform);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                k.gameObject = go;
                go.components.Add(k);
            }
            foreach (Transform child in source.transform.children.ToList()) CopyTree(child.gameObject, go.transform);
            return go;
        }
    }
}
