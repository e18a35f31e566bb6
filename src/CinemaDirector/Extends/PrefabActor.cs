/*
 * A serialized reference to an actor inside a pooled prefab instance, identified by a prefab name
 * and a path from the prefab root to the actor. At runtime it gets the actor from
 * CinemaActorPool.Instance through Obtain or Find, or takes an actor it is given and adds that
 * actor's root to the pool, and FreeActor releases it by name. mActor caches the result, so a
 * repeat obtain or register only warns until FreeActor clears it. In edit mode, no call reaches
 * the pool.
 */
namespace CinemaDirector.Extends
{
	using System;
	using UnityEngine;

	using Object = UnityEngine.Object;

	[Serializable]
	public class PrefabActor
	{
		[SerializeField]
		private string name;
		[SerializeField] 
		private string pathOfActor;

		private GameObject mActor = null;
		public bool HasObtained
		{
			get
			{
				// HasObtained is true only for actors that came from Obtain or Find, because
				// RegisterActor sets mActor but leaves ObtainedFromPool false.
				return mActor != null && ObtainedFromPool;
			}
		}
		private bool ObtainedFromPool;

		public bool isValid()
		{
			// An empty pathOfActor passes this check; only a null path fails it.
			if(name == null || name.Length == 0 || pathOfActor == null)
			{
				Debug.LogWarning("prefab actor data is not valid.");
				return false;
			}
			return true;
		}

		public bool IsPrefabNameEqual(string value)
		{
			// Uses ordinal, case-sensitive string equality, and throws when name is null.
			return name.Equals(value);
		}

		public string PrefabRootToActorPath
		{
			get
			{
				return pathOfActor;
			}
		}

		public void WriteInfo(GameObject actor)
		{
        }

		public GameObject ObtainActor()
		{
			if(mActor != null)
			{
				Debug.LogWarning("Actor ["+name+"] be obtained!");
				return mActor;
			}
			if(Application.isPlaying)
			{
				if(isValid())
				{
					if(CinemaActorPool.Instance != null)
					{
						mActor = CinemaActorPool.Instance.Obtain(name, pathOfActor);
						// Records whether the pool actually returned an actor, which HasObtained
						// relies on.
						ObtainedFromPool = mActor != null;
					}
				}
			}
			return mActor;
		}

		public GameObject ObtainExistedActor()
		{
			if(Application.isPlaying)
			{
				if(mActor != null)
				{
					Debug.LogWarning("Actor ["+name+"] be obtained!");
                    return mActor;
				}
				if(isValid())
				{
					if(CinemaActorPool.Instance != null)
					{
						mActor = CinemaActorPool.Instance.Find(name, pathOfActor);
						ObtainedFromPool = mActor != null;
					}
				}
			}
			return mActor;
		}

		public void RegisterActor(GameObject actor)
		{
			if(Application.isPlaying)
			{
				if(actor == null)
					return;
				if(mActor != null)
				{
					Debug.LogWarning("Actor ["+name+"] be Registered!");
					return;
				}
				if(isValid())
				{
					if(CinemaActorPool.Instance != null)
					{
						// The root found from the actor through pathOfActor is what enters the
						// pool, while mActor keeps the actor itself.
						Transform rootTransform = TransformTool.GetRoot(actor.transform, pathOfActor);
						if(rootTransform != null)
						{
							CinemaActorPool.Instance.AddToPool(rootTransform.gameObject);

							mActor = actor;
						}
						else
						{
							Debug.LogWarning("Could't find prefab instance [" + name + "]");
						}
					}
				}
			}
		}

		public void FreeActor()
		{
			if(Application.isPlaying)
			{
				if(mActor == null)
				{
					Debug.LogWarning("Actor ["+name+"] has be released.");
					return;
				}
				if(isValid())
				{
					if(CinemaActorPool.Instance != null)
					{
						// If isValid fails or the pool is missing, mActor stays set, and later
						// obtains keep returning it.
						mActor = null;
						ObtainedFromPool = false;
						CinemaActorPool.Instance.Free(name);
					}
				}
			}
		}
		public override string ToString()
		{
			return "[Prefab Name : "+ name +", Actor Path : " + pathOfActor + "]";
		}
	}
}
