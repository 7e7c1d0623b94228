/*
 * Pools instances by prefab. Each Instantiate first asks TakeInactive for an instance of that
 * prefab that is inactive and not waiting in QueueSystem, then places and reactivates it. When
 * there is none, it makes a new one with Object.Instantiate and records it through Keep. An
 * instance leaves its list only once it has been destroyed, and a caller hands it back by
 * deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// Instantiates prefabs, and hands back an inactive instance of the same prefab instead when one
	/// is left over from earlier use, activated again. An instance still waiting in QueueSystem is
	/// not left over.
	/// </summary>
	public static class ReuseableObjectManager {

		private static readonly Dictionary<GameObject, List<GameObject>> instances = new Dictionary<GameObject, List<GameObject>>();

		public static GameObject Instantiate(string resourcePath, Transform parent)
		{
			GameObject prefab = Resources.Load<GameObject>(resourcePath);
			GameObject reused = TakeInactive(prefab);
			if (reused == null)
			{
				return Keep(prefab, Object.Instantiate(prefab, parent));
			}
			// False keeps the reused instance's own local position, rotation and scale under the
			// new parent instead of holding its world position.
			reused.transform.SetParent(parent, false);
			reused.SetActive(true);
			return reused;
		}

		public static GameObject Instantiate(string resourcePath, Vector3 position, Quaternion rotation)
		{
			return Instantiate(Resources.Load<GameObject>(resourcePath), position, rotation);
		}

		public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			GameObject reused = TakeInactive(prefab);
			if (reused == null)
			{
				return Keep(prefab, Object.Instantiate(prefab, position, rotation));
			}
			reused.transform.position = position;
			reused.transform.rotation = rotation;
			reused.SetActive(true);
			return reused;
		}

		private static GameObject TakeInactive(GameObject prefab)
		{
			List<GameObject> list;
			if (prefab == null || !instances.TryGetValue(prefab, out list))
			{
				return null;
			}
			// Unity's == treats destroyed objects as null, so this prunes them before the search.
			list.RemoveAll(instance => instance == null);
			// activeSelf reads the object's own flag, so an instance that is active but sits under
			// an inactive parent is not taken.
			return list.Find(instance => !instance.activeSelf && !QueueSystem.IsWaiting(instance.GetComponent<QueueObject>()));
		}

		private static GameObject Keep(GameObject prefab, GameObject instance)
		{
			if (!instances.ContainsKey(prefab))
			{
				instances[prefab] = new List<GameObject>();
			}
			instances[prefab].Add(instance);
			return instance;
		}
	}
}
