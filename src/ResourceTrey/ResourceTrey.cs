/*
 * Static helper whose Load passes a path and type straight to Unity's Resources.Load.
 */
namespace ResourceTrey
{
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using UnityEngine;

    public static class ResourceTrey
    {
        private static Dictionary<string, WeakReference> trey = new Dictionary<string, WeakReference>();

        public static T Load<T>(string s) where T : UnityEngine.Object
        {
            // Returns null when no asset of type T exists at that Resources path.
            return UnityEngine.Resources.Load<T>(s);
        }

        public static void Clear()
        {
            IEnumerable<KeyValuePair<string, WeakReference>> query = 
                trey.Where(item => item.Value.IsAlive);
            query.ToDictionary(i => i.Key);
        }
    }
}
