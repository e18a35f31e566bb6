/*
 * Recycles instances of a sprite animation prefab through a Pool of GameObjects, using the create,
 * reset and dispose callbacks passed in Awake. Callers Obtain a UISpriteAnimation and later Free
 * it back to the pool.
 */
using Utility;
using UnityEngine;

namespace Lobby
{
    public class UISpriteAnimationPool : MonoBehaviour
    {
        [SerializeField] GameObject SpriteAnimationPrefab;
        Pool<GameObject> mPool;

        private void Awake()
        {
            // Obtain and Free fail until Awake has created the pool.
            mPool = new Pool<GameObject>(32, CreateNew, ResetObject, DisposeObject);
        }

        GameObject CreateNew()
        {
            return GameObject.Instantiate(SpriteAnimationPrefab);
        }

        void ResetObject(GameObject obj)
        {
            // Reset clears the atlas reference, hides the object and reparents it under this pool,
            // keeping its local transform values.
            obj.GetComponent<UISprite>().atlas = null;
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(transform, false);
        }

        void DisposeObject(GameObject obj)
        {
            obj.GetComponent<UISprite>().atlas = null;
            Destroy(obj);
        }

        public UISpriteAnimation Obtain()
        {
            GameObject spriteGO = mPool.Obtain();
            // The prefab must carry a UISpriteAnimation component, or callers receive null.
            return spriteGO.GetComponent<UISpriteAnimation>();
        }

        public void Free(UISpriteAnimation spriteAnimation)
        {
            mPool.Free(spriteAnimation.gameObject);
        }

        public void Clear()
        {
            mPool.Clear();
        }
    }

}
