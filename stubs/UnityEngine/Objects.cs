// A plain stand-in of the Unity engine's object model: game objects, their components and the
// transform hierarchy, with only the members that the game, the host and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.cloneHierarchy();
            copy.transform.SetParent(parent);
            // Awake runs on the whole copy here, inactive parts included, whereas Unity skips
            // inactive objects.
            Engine.awakeHierarchy(copy);
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                // This stub only detaches the object. It drops out of the scene list but keeps its
                // components, and Objects other than GameObjects are left as they are, whereas
                // Unity destroys them.
                go.transform.SetParent(null);
            }
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        internal bool isSceneRoot;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                // A parentless object counts as active only when it is a scene root, so a new
                // GameObject is inactive in the hierarchy here, unlike in Unity.
                return activeSelf && (parent == null ? isSceneRoot : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        internal IEnumerable<Component> getComponents()
        {
            return components;
        }

        internal GameObject cloneHierarchy()
        {
            // The copy keeps the original's name, whereas Unity appends (Clone) to it.
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.position = transform.position;
            for (int i = 1; i < components.Count; i++)
            {
                Component component = components[i].cloneFor(copy);
                copy.components.Add(component);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.cloneHierarchy().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal Component cloneFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
