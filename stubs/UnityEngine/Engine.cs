// Stands in for the Unity engine: its own part that holds the scene and runs the scripts frame by
// frame. Game time is kept in whole milliseconds so that Invoke delays come out exact.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        class Call
        {
            public MonoBehaviour target;
            public string method;
            public long due;
        }

        public static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Call> calls = new List<Call>();
        static long now;

        public static void NewScene()
        {
            scene.Clear();
            calls.Clear();
            now = 0;
        }

        internal static List<GameObject> Active()
        {
            return scene.Where(o => o.activeInHierarchy).ToList();
        }

        internal static void Schedule(MonoBehaviour target, string method, float seconds)
        {
            calls.Add(new Call { target = target, method = method, due = now + Milliseconds(seconds) });
        }

        static long Milliseconds(float seconds)
        {
            return (long)System.Math.Round(seconds * 1000);
        }

        // One frame: Start, Update, agents, triggers, then each Invoke whose time has come.
        public static void Frame(float seconds, params KeyCode[] keys)
        {
            Time.deltaTime = seconds;
            now += Milliseconds(seconds);
            Input.down = keys;
            List<MonoBehaviour> scripts = Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts) {
                // Only Start and Update are sent here. Unity also calls Awake and OnEnable, which
                // never run in this stub.
                if (!script.started && Running(script)) {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts) {
                if (script.started && Running(script)) {
                    Send(script, "Update");
                }
            }
            Input.down = new KeyCode[0];

            // The objects left active by Update; agents move them, and the trigger pass reads the same list.
            List<GameObject> active = Active();
            foreach (NavMeshAgent agent in active.SelectMany(o => o.GetComponents<NavMeshAgent>())) {
                if (agent.enabled && agent.hasDestination) {
                    float distance = Vector3.Distance(agent.transform.position, agent.destination);
                    float step = agent.speed * seconds;
                    agent.transform.position = Vector3.Lerp(agent.transform.position, agent.destination, distance > step ? step / distance : 1);
                }
            }

            // Any enabled collider inside an enabled trigger box counts here, with no Rigidbody
            // needed, and only the owner's scripts get OnTriggerStay. Unity needs a Rigidbody on
            // one side, messages both objects and also sends OnTriggerEnter and OnTriggerExit. The
            // box here is axis-aligned around the transform, without Unity's center, rotation or
            // scale.
            foreach (GameObject owner in active) {
                foreach (BoxCollider box in owner.GetComponents<BoxCollider>()) {
                    if (box.enabled && box.isTrigger) {
                        foreach (GameObject other in active) {
                            if (other != owner && Inside(box, other.transform.position)) {
                                foreach (Collider col in other.GetComponents<Collider>().Where(c => c.enabled)) {
                                    foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>()) {
                                        Send(script, "OnTriggerStay", col);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Call next;
            while ((next = calls.Where(c => c.due <= now).OrderBy(c => c.due).FirstOrDefault()) != null) {
                calls.Remove(next);
                if (scene.Contains(next.target.gameObject)) {
                    Send(next.target, next.method);
                }
            }
        }

        static bool Running(MonoBehaviour script)
        {
            return script.enabled && script.gameObject.activeInHierarchy && scene.Contains(script.gameObject);
        }

        static bool Inside(BoxCollider box, Vector3 point)
        {
            Vector3 d = point - box.transform.position;
            return System.Math.Abs(d.x) <= box.size.x / 2 && System.Math.Abs(d.y) <= box.size.y / 2 && System.Math.Abs(d.z) <= box.size.z / 2;
        }

        // Calls a script's method by name, private ones too, when the script has it.
        static void Send(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null) {
                info.Invoke(script, info.GetParameters().Length == 0 ? null : args);
            }
        }
    }
}
