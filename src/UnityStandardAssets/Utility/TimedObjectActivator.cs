/*
 * Schedules one-off actions on other objects from a serialized list, each firing after its own
 * delay. Awake dispatches every entry once: Destroy uses the engine's delayed destroy, and the
 * others run a coroutine that waits and then acts. Because those coroutines run on this component,
 * deactivating or destroying this GameObject before a delay ends cancels them.
 */
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class TimedObjectActivator : MonoBehaviour
	{
		public enum Action
		{
			Activate,
			Deactivate,
			Destroy,
			ReloadLevel,
			Call,
		}

		[System.Serializable]
		public class Entry
		{
			public GameObject target;  // the game object to target
			public Action action; 	// the action that should be executed
			public float delay; 	// the delay after which the action should be executed
		}

		[System.Serializable]
		public class Entries
		{
			public Entry[] entries = null;
		}
		public Entries entries = new Entries();

		private void Awake()
		{
			// If entries.entries is null, the foreach throws a NullReferenceException.
			foreach (Entry entry in entries.entries)
			{
				switch (entry.action)
				{
					case Action.Activate:
						StartCoroutine(Activate(entry));
						break;

					case Action.Deactivate:
						StartCoroutine(Deactivate(entry));
						break;

					case Action.Destroy:
                        Destroy(entry.target, entry.delay);
						break;

					case Action.ReloadLevel:
						StartCoroutine(ReloadLevel(entry));
						break;
				}
			}
		}

		private IEnumerator Activate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(true);
		}

		private IEnumerator Deactivate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(false);
		}


		private IEnumerator ReloadLevel(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			// Reloads the currently loaded level by its index.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
