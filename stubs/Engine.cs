// Stand-in for the Unity engine: the frame loop that Unity runs, for a host to drive. Not part of
// Unity's API; it steps frames, runs the scripts' messages and coroutines and keeps the record of
// what the player would see and hear.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameLength = 0.02f;
        public static double time;
        /// <summary>The objects of the loaded scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>What the player saw and heard, one line a happening, for the host to print and clear.</summary>
        public static readonly List<string> log = new List<string>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal const BindingFlags anyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>One frame: trigger enters, Start, Update, coroutines, animators, LateUpdate, then a scene load.</summary>
        public static void Step()
        {
            time += frameLength;
            var triggers = Live<Collider>().ToList();
            foreach (var trigger in triggers.Where(c => c.isTrigger))
                foreach (var other in triggers.Where(c => c.gameObject != trigger.gameObject))
                {
                    if (!trigger.Overlaps(other)) touching.Remove((trigger, other));
                    else if (touching.Add((trigger, other)))
                        foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter", other);
                }
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList()) if (IsLive(b)) Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.resumeAt <= time && coroutines.Remove(c)) Resume(c);
            foreach (var a in Live<Animator>().ToList()) a.Tick();
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList()) if (IsLive(b)) Send(b, "LateUpdate");
            foreach (var c in objects.SelectMany(o => o.components).OfType<CharacterController>()) c.velocity = Vector3.zero;
            Input.keysDown.Clear();
            Input.mouseX = Input.mouseY = 0;
            if (SceneManager.pending is string scene)
            {
                SceneManager.pending = null;
                objects.Clear();
                coroutines.Clear();
                touching.Clear();
                int mark = log.Count;
                SceneManager.builders[scene]();
                log.RemoveRange(mark, log.Count - mark);
                Record("scene " + scene);
            }
        }

        /// <summary>The enabled components of type T on active objects of the scene.</summary>
        public static IEnumerable<T> Live<T>() where T : Component => objects.ToList().SelectMany(o => o.components).OfType<T>().Where(IsLive);
        static bool IsLive(Component c) => (c is not Behaviour b || b.enabled) && c.gameObject.activeInHierarchy;

        /// <summary>The first component of type T in the scene, active or not.</summary>
        public static T Find<T>() => objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static void Record(string line) => log.Add($"{time,7:0.00}  {line}");

        /// <summary>A text that grows by typing stays one line of the record, stamped when it began.</summary>
        internal static void RecordText(TMP_Text ui, string old, string value)
        {
            string Line(string text) => $"{ui.gameObject.name}: \"{text.Replace("\n", " ")}\"";
            int last = log.FindLastIndex(line => line.EndsWith(Line(old)));
            if (old != "" && value.StartsWith(old) && last >= 0) log[last] = log[last][..^Line(old).Length] + Line(value);
            else Record(Line(value));
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method)) messages[key] = method = key.Item1.GetMethod(message, anyMember);
            try { method?.Invoke(b, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Record($"error in {key.Item1}.{message}: {e.InnerException.Message}"); }
        }

        /// <summary>Runs a coroutine up to its next yield, and sets when it goes on; one that throws ends.</summary>
        internal static Coroutine Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return c;
            }
            catch (Exception e)
            {
                Record($"error in {c.owner.GetType()} coroutine: {e.Message}");
                return c;
            }
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? time + wait.seconds - 1e-6 : time + 1e-6;
            coroutines.Add(c);
            return c;
        }
    }
}
