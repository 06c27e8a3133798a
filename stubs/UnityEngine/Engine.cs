// Stand-in for the Unity engine's frames, input and physics, not Unity: only what the scripts and play/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Stand-in only: the host plays the frames.
    public static class Engine
    {
        private static int frames;

        public static void Frame()
        {
            Time.time = ++frames * Time.deltaTime;
            GameObject[] objects = GameObject.all.ToArray();
            foreach (MonoBehaviour script in Scripts(objects).Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Send(objects, "FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step();
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            foreach (BoxCollider trigger in colliders.OfType<BoxCollider>().Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => !(c is BoxCollider box && box.isTrigger)))
                {
                    trigger.Touch(other);
                }
            }
            Send(objects, "Update");
            Send(objects, "LateUpdate");
            SceneManager.Load();
        }

        private static IEnumerable<MonoBehaviour> Scripts(GameObject[] objects) =>
            objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static void Send(GameObject[] objects, string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts(objects))
            {
                Send(script, message, args);
            }
        }

        private static void Send(MonoBehaviour script, string message, params object[] args)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            script.GetType().GetMethod(message, flags)?.Invoke(script, args);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, unlike Unity's measured frame time; each frame also runs FixedUpdate
        /// exactly once.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        // Stand-in only: set by the host.
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> keys = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKey(string name) => keys.Contains(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Stand-in only: the host ends when it is set.
        public static bool quit;

        public static void Quit() => quit = true;
    }

    public struct LayerMask { }

    public struct RaycastHit { public Vector3 normal; }

    public static class Physics
    {
        // The ground is the plane y = 0.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
        {
            hitInfo = new RaycastHit { normal = Vector3.up };
            // The layerMask is ignored and only the ground plane can be hit, unlike Unity, which
            // casts against colliders on the masked layers.
            return direction.y < 0f && origin.y >= 0f && origin.y * direction.magnitude / -direction.y <= maxDistance;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag;
        public Vector3 velocity;
        private Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;

        internal void Step()
        {
            // No gravity is applied, unlike a Unity Rigidbody, which uses gravity by default; only
            // added forces and drag change the velocity.
            velocity = (velocity + force * (Time.deltaTime / mass)) * Math.Max(0f, 1f - drag * Time.deltaTime);
            force = new Vector3();
            Vector3 p = transform.position + velocity * Time.deltaTime;
            if (p.y < 0f)
            {
                p.y = 0f;
                velocity.y = Math.Max(velocity.y, 0f);
            }
            transform.position = p;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public bool isTrigger;
        private HashSet<Collider> inside = new HashSet<Collider>();

        internal void Touch(Collider other)
        {
            Vector3 d = other.transform.position - transform.position;
            if (Math.Abs(d.x) > size.x / 2f || Math.Abs(d.y) > size.y / 2f || Math.Abs(d.z) > size.z / 2f)
            {
                inside.Remove(other);
            }
            else if (inside.Add(other))
            {
                // Only the entering object's scripts are told, and no Rigidbody is needed, unlike
                // Unity, which also tells the trigger's scripts and needs one.
                Engine.Send(new[] { other.gameObject }, "OnTriggerEnter", this);
            }
        }
    }

    public class AudioSource : Component { public float pitch = 1f; }

    public class ParticleSystem : Component
    {
        public EmissionModule emission = new EmissionModule();

        public class EmissionModule { public float rateOverTime; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        // Stand-in only: the host registers a builder for each scene.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string active, pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        // At the end of a frame every object is dropped and the next scene is built.
        internal static void Load()
        {
            if (pending == null)
            {
                return;
            }
            GameObject.all.Clear();
            active = pending;
            pending = null;
            builders[active]();
        }
    }
}
