// Stand-in for the Lean Pool add-on: Spawn reuses a despawned copy of the prefab when there is one,
// and Despawn deactivates a copy for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, GameObject> s_prefabOf = new Dictionary<GameObject, GameObject>();
        static readonly Dictionary<GameObject, List<GameObject>> s_despawned = new Dictionary<GameObject, List<GameObject>>();

        internal static void Reset() { s_prefabOf.Clear(); s_despawned.Clear(); }

        /// <summary>With a parent, position and rotation are local to it.</summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            if (s_despawned.TryGetValue(prefab, out var free)) free.RemoveAll(c => c == null);
            if (free != null && free.Count > 0)
            {
                var clone = free[0];
                free.RemoveAt(0);
                Place(clone, position, rotation, parent);
                clone.SetActive(true);
                return clone;
            }
            var copy = EngineHost.Clone(prefab, c => Place(c, position, rotation, parent));
            s_prefabOf[copy] = prefab;
            return copy;
        }

        static void Place(GameObject clone, Vector3 position, Quaternion rotation, Transform parent)
        {
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
        }

        public static void Despawn(GameObject clone, float delay = 0)
        {
            if (delay > 0) { EngineHost.AddTimer(null, null, delay, () => Despawn(clone)); return; }
            if (!s_prefabOf.TryGetValue(clone, out var prefab)) { Object.Destroy(clone); return; }
            clone.SetActive(false);
            if (!s_despawned.TryGetValue(prefab, out var free)) s_despawned[prefab] = free = new List<GameObject>();
            if (!free.Contains(clone)) free.Add(clone);
        }
    }
}
