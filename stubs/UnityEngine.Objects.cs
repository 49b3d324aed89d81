// Stand-in for UnityEngine's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. A real hierarchy (local position, rotation, scale; world values through
// the parents), activity, components, Find among active objects, SendMessage and Instantiate as a
// deep copy. There is no scene file: the host builds the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>A deep copy of the original's GameObject hierarchy, its root placed as given.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)(Object)original;
            // The clone keeps the original's name, and its components are memberwise copies, so
            // fields pointing at objects inside the copied hierarchy still point at the originals;
            // Unity appends "(Clone)" to the name, remaps such references to the copies and runs
            // Awake.
            var copy = source.Copy();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (component == null)
                return (T)(Object)copy;
            return (T)(Object)copy.components[source.components.IndexOf(component)];
        }
    }

    public class GameObject : Object
    {
        private static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only the flag changes; in Unity, SetActive also calls OnEnable or OnDisable on the
        /// object's behaviours.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        /// <summary>
        /// The component is only constructed; Unity calls Awake and OnEnable on an added
        /// MonoBehaviour, which never happens here.
        /// </summary>
        public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>An active object of that name; objects of scenes left by LoadLevel are not found.</summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal static void UnloadScene() { all.Clear(); }

        /// <summary>Calls the method of that name on every component that has one; an error when none has.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            var received = false;
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method == null)
                    continue;
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
                received = true;
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform)
                transform = (Transform)component;
            components.Add(component);
            return component;
        }

        internal GameObject Copy()
        {
            var copy = (GameObject)MemberwiseClone();
            all.Add(copy);
            copy.components = new List<Component>();
            foreach (var component in components)
                copy.Attach(component.Copy());
            copy.transform.Detach();
            foreach (var child in transform)
                child.gameObject.Copy().transform.SetParentKeepLocal(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>The components of this object and of all its descendants, active or not.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Unlike Unity's parameterless GetComponentsInChildren, which skips inactive objects,
            // this one includes them.
            var found = new List<T>(gameObject.components.OfType<T>());
            foreach (var child in transform)
                found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        private Transform parentTrans;
        private List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentTrans; }
            set
            {
                // Only position and rotation are restored, and localScale stays as it was; Unity's
                // parent setter also keeps the world scale.
                var pos = position;
                var rot = rotation;
                Detach();
                SetParentKeepLocal(value);
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get { return parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition); }
            set { localPosition = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTrans == null ? localRotation : parentTrans.rotation * localRotation; }
            set { localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only the exact name of a direct child is matched; Unity's Transform.Find also accepts a
        /// slash-separated path down the hierarchy.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
        public Transform FindChild(string name) { return Find(name); }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTrans == null ? local : parentTrans.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = parentTrans == null ? point : parentTrans.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        public IEnumerator<Transform> GetEnumerator() { return children.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal void Detach()
        {
            if (parentTrans != null)
                parentTrans.children.Remove(this);
            parentTrans = null;
        }

        internal void SetParentKeepLocal(Transform newParent)
        {
            parentTrans = newParent;
            if (newParent != null)
                newParent.children.Add(this);
        }

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
    }
}
