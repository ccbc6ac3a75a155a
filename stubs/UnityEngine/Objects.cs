// Stand-in for Unity's scene objects (not Unity's code): one scene, a real transform hierarchy,
// components, Instantiate and end-of-frame Destroy. Left out: tags, layers, messages, coroutines,
// serialization and every member the game does not call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary> A copy of the object with its children and components, named "name(Clone)". </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = (original as GameObject).Copy();
            copy.name = original.name + "(Clone)";
            return copy as T;
        }
        /// <summary> Takes effect at the end of the frame. </summary>
        public static void Destroy(Object obj) { Host.destroyed.Add(obj as GameObject); }
    }

    public sealed class GameObject : Object
    {
        /// <summary> Every object of the scene, in the order made. </summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();
        List<Component> components = new List<Component>();
        bool active = true;

        /// <summary> A RectTransform among the components takes the place of the Transform. </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
                if (t != typeof(RectTransform))
                    AddComponent(t);
            scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal IEnumerable<Component> Components => components;
        /// <summary> Searches this object, then, depth first, only children active in the hierarchy. </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy && (found = child.gameObject.GetComponentInChildren<T>()) != null)
                    return found;
            return default;
        }

        /// <summary> The first object active in the hierarchy with this name, else null. </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Copy()
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            scene.Add(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            return copy;
        }
        /// <summary> Takes the object and its children out of the scene. </summary>
        internal void Remove()
        {
            transform.SetParent(null, false);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Remove();
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary> The host calls its private Start once, then Update every frame, while it is active and enabled. </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.Copy(owner);
            c.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary> The first direct child of this name, else null. </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary> Keeps the world pose unless worldPositionStays is false, which keeps the local one. </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null)
                p = parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
        /// <summary> Turns the position and the rotation by angle degrees about a world axis through a world point. </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal override Component Copy(GameObject owner)
        {
            Transform c = (Transform)base.Copy(owner);
            c.parentTransform = null;
            c.children = new List<Transform>();
            return c;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
