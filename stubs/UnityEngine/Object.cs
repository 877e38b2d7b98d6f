// Stand-in for the Unity engine (no registry serves it): objects, components and the scene,
// with only what the game's scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        /// <summary>
        /// Inactive GameObjects are searched too, unlike Unity.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.scene)
            {
                Component found = go.components.Find(c => type.IsInstanceOfType(c) && c);
                if (found) return found;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            kept.Add(target as GameObject ?? ((Component)target).gameObject);
        }

        /// <summary>
        /// Destruction happens at once here; Unity delays it until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Component c in go.components) Destroy(c);
                GameObject.scene.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Component component)
            {
                component.SendMessage("OnDisable");
                component.SendMessage("OnDestroy");
            }
            obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        /// <summary>Attaches the component and, as the engine does, runs its Awake, then OnEnable.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Both run even on an inactive GameObject, unlike Unity, which waits until it is
            // activated.
            component.SendMessage("Awake");
            component.SendMessage("OnEnable");
            return component;
        }

        public static GameObject Find(string name)
        {
            return scene.Find(go => go.activeSelf && go.name == name);
        }

        /// <summary>
        /// Only the flag changes; Unity would also send OnDisable or OnEnable to the components.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        // The engine's messages reach private methods too.
        internal void SendMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
