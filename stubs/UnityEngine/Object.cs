// Stand-in for the game engine's Object: keeps every component made by AddComponent findable.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> s_objects = new List<Object>();

        public static T FindObjectOfType<T>() where T : Object
        {
            lock (s_objects)
            {
                return s_objects.OfType<T>().FirstOrDefault();
            }
        }
    }
}
