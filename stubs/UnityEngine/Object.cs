// Stands in for the Unity engine: the scene's objects, their parts and places.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        // A copy named "<name>(Clone)" in the scene, with the original's tag, place and parts.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the object's own parts, by a shallow field copy; Unity also clones the
            // children.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component part in original.components.Skip(1)) {
                copy.components.Add(part.CopyTo(copy));
            }
            return copy;
        }

        // Takes a GameObject and its children out of the scene.
        public static void Destroy(Object obj)
        {
            // Removes the object at once and ignores components. Unity destroys after the current
            // frame's updates and can also destroy a single component.
            GameObject go = obj as GameObject;
            if (go == null) {
                return;
            }
            go.transform.parent = null;
            Engine.scene.RemoveAll(o => o == go || o.transform.IsChildOf(go.transform));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also send OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing is called here, whereas Unity runs a new script's Awake at once.
            T part = new T { gameObject = this };
            components.Add(part);
            return part;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Find and the tag searches see only the objects active in the scene.
        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, methodName, time);
        }
    }

    // Keeps world places: moving a parent moves its children, and a new parent keeps the place.
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 place;

        /// <summary>
        /// A plain field: turning a parent does not turn or move its children, as it would in
        /// Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            get { return place; }
            set {
                Vector3 delta = value - place;
                place = value;
                foreach (Transform child in children) {
                    child.position = child.position + delta;
                }
            }
        }

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
            }
        }

        public bool IsChildOf(Transform other)
        {
            return parentTransform != null && (parentTransform == other || parentTransform.IsChildOf(other));
        }
    }
}
