// Stands in for the Unity engine: scene objects, components and the transform tree. Only the
// members that src/ and the example call are here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString()
        {
            return name;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        // Every object made since the scene was laid, in the order they were made.
        internal static readonly List<GameObject> Scene = new List<GameObject>();

        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            Scene.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.Attach(this);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Stand-in only: the components in the order they were added.</summary>
        public IReadOnlyList<Component> GetComponents()
        {
            return components;
        }

        /// <summary>
        /// An active object of that name anywhere in the scene; inactive objects and those under an
        /// inactive parent are not found.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Scene.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the method of this component by name once that much game time has passed.</summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Schedule(this, methodName, time);
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child of that name, inactive ones too, or null.</summary>
        public Transform Find(string n)
        {
            return children.FirstOrDefault(x => x.name == n);
        }

        /// <summary>Turns the position around the axis through point by angle degrees.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var k = axis.normalized;
            var v = position - point;
            double rad = angle * Math.PI / 180.0;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            // Rodrigues' rotation formula.
            var rotated = v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
            position = point + rotated;
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        public Rect rect { get; private set; } = new Rect(0, 0, 100, 100);

        /// <summary>Places the rectangle inset from the parent's edge with the given size along that edge's axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var r = rect;
            if (edge == Edge.Left || edge == Edge.Right)
                rect = new Rect(inset, r.y, size, r.height);
            else
                rect = new Rect(r.x, inset, r.width, size);
        }
    }
}
