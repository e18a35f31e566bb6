namespace CinemaDirector.Extends
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Keeps the prefab instances that cutscene actors live in, by prefab name. Obtain lends an
	/// instance (a free one, else a new one of the prefab in Resources), Find lends one that exists,
	/// Free takes back the last lent one (a foreground cutscene frees its actor before the
	/// background under it) and DisableFreedActor deactivates those taken back.
	/// The actor is the object at the path below the instance's root.
	/// </summary>
	public class CinemaActorPool : MonoBehaviour
	{
		public static CinemaActorPool Instance { get; private set; }

		private class Entry
		{
			public GameObject root;
			public bool lent;
		}

		private readonly Dictionary<string, List<Entry>> mEntries = new Dictionary<string, List<Entry>>();

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		public GameObject Obtain(string name, string path)
		{
			Entry entry = GetEntries(name).Find(e => !e.lent && e.root != null);
			if (entry == null)
			{
				GameObject prefab = Resources.Load<GameObject>(name);
				if (prefab == null)
					return null;
				GameObject root = (GameObject)Instantiate(prefab, transform);
				root.name = name;
				entry = new Entry { root = root };
				GetEntries(name).Add(entry);
			}
			return Lend(entry, path);
		}

		public GameObject Find(string name, string path)
		{
			Entry entry = GetEntries(name).Find(e => e.root != null);
			return entry == null ? null : Lend(entry, path);
		}

		public void AddToPool(GameObject root)
		{
			GetEntries(root.name).Add(new Entry { root = root, lent = true });
		}

		public void Free(string name)
		{
			Entry entry = GetEntries(name).FindLast(e => e.lent);
			if (entry != null)
				entry.lent = false;
		}

		public void DisableFreedActor()
		{
			foreach (List<Entry> entries in mEntries.Values)
				foreach (Entry entry in entries)
					if (!entry.lent && entry.root != null)
						entry.root.SetActive(false);
		}

		private GameObject Lend(Entry entry, string path)
		{
			entry.lent = true;
			entry.root.SetActive(true);
			Transform actor = string.IsNullOrEmpty(path) ? entry.root.transform : entry.root.transform.Find(path);
			return actor == null ? null : actor.gameObject;
		}

		private List<Entry> GetEntries(string name)
		{
			List<Entry> entries;
			if (!mEntries.TryGetValue(name, out entries))
			{
				entries = new List<Entry>();
				mEntries[name] = entries;
			}
			return entries;
		}
	}
}
