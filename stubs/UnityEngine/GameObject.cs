// Stand-in for the game engine's GameObject: AddComponent makes the component and calls its Awake.
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// The name only labels the object in the engine's scene view, which has no stand-in.
        /// </summary>
        public GameObject(string name)
        {
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            lock (s_objects)
            {
                s_objects.Add(component);
            }
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }
}
