// Stand-in for the Unity engine (UnityEngine): Resources.Load returns the template the host registered
// under the path with Resources.Register (not Unity API).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static void Register(string path, Object template)
        {
            registered[path] = template;
        }

        public static Object Load(string path)
        {
            return registered.TryGetValue(path, out Object o) ? o : null;
        }

        internal static void Reset()
        {
            registered.Clear();
        }
    }
}
