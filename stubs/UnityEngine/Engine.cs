// Stand-in for the Unity player's frame loop: scene loads, Awake/Start/Update order, fixed steps with
// physics, Invoke timing, taps. Host only: the example drives it, the game's scripts never see it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("example")]
[assembly: InternalsVisibleTo("tests")]

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool building, quit;
        internal static Action<string> sceneBuilder;
        internal static string[] levels = new string[0];
        internal static string loadedLevelName = "";
        static string pendingLevel;
        static float fixedTime;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Most derived method of that name, private ones too; null when the type has none.</summary>
        internal static MethodInfo Method(Type type, string name, int maxParams)
        {
            string key = type.FullName + "." + name + maxParams;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxParams)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[key] = found;
        }

        internal static bool Send(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e)
            {
                // As in the player: a script's exception is logged, that one call ends and the game runs on.
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            return true;
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake", null);
        }

        static MonoBehaviour[] Live()
        {
            return components.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message, null);
        }

        static void Starts()
        {
            foreach (MonoBehaviour b in Live())
            {
                if (!b.awoken) Awake(b);
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
        }

        /// <summary>Builds a scene: no Awake runs until the builder has wired every field.</summary>
        internal static void Load(string level)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.gameObject.keep && b.awoken).ToArray())
                Send(b, "OnDestroy", null);
            foreach (GameObject go in objects.Where(o => !o.keep)) go.destroyed = true;
            foreach (Component c in components.Where(c => c.gameObject.destroyed)) c.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Physics.touching.Clear();
            loadedLevelName = level;
            building = true;
            sceneBuilder(level);
            building = false;
            foreach (MonoBehaviour b in Live()) if (!b.awoken && b.gameObject.activeInHierarchy) Awake(b);
        }

        internal static void LoadLevel(string level) { pendingLevel = level; }

        /// <summary>One frame of dt seconds: Start, fixed steps with physics, Update, due Invokes, LateUpdate.</summary>
        internal static void Frame(float dt)
        {
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub takes dt as
            // given, so one long frame can run many fixed steps.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Starts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                // Time.deltaTime keeps the frame's value during these FixedUpdate calls, unlike
                // Unity, where it reads as fixedDeltaTime there.
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Each("Update");
            while (true)
            {
                var due = Live().SelectMany(b => b.invokes.Where(i => i.Value <= Time.time).Select(i => new { b, i }))
                    .OrderBy(x => x.i.Value).FirstOrDefault();
                if (due == null) break;
                due.b.invokes.Remove(due.i);
                Send(due.b, due.i.Key, null);
            }
            Each("LateUpdate");
            Input.keysDown.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        /// <summary>A tap on the object: OnMouseDown then OnMouseUp, when it is active and its collider is on.</summary>
        internal static bool Tap(GameObject go)
        {
            if (!go || !go.activeInHierarchy || !go.collider || !go.collider.enabled) return false;
            Input.mousePosition = Camera.ScreenOf(go.transform.position);
            Mouse(go, "OnMouseDown");
            // OnMouseUp follows at once in the same call, whereas Unity sends it only when the
            // press is released.
            Mouse(go, "OnMouseUp");
            return true;
        }

        internal static void Mouse(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray()) Send(c, message, null);
        }
    }
}
