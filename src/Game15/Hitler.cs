using UnityEngine;

namespace Game15
{
    /// <summary>
    /// The plunger: pull starts charging (0.02 a frame, full after 50 frames), release hands the
    /// reached strength to NormalGameMgr, which fires when a ball is ready.
    /// </summary>
    public class Hitler : MonoBehaviour
    {
        public UISprite plunger;
        public float pullDistance = 40f;
        [HideInInspector]
        public NormalGameMgr mother;
        private bool charging;
        private float currentForce;
        private Vector3 restPosition;

        void Awake()
        {
            if (plunger != null)
                restPosition = plunger.transform.localPosition;
        }

        public void pull()
        {
            if (charging)
                return;
            charging = true;
            currentForce = 0;
        }

        public void release()
        {
            if (!charging)
                return;
            charging = false;
            if (plunger != null)
                plunger.transform.localPosition = restPosition;
            mother.hitlerCurrentForce(currentForce);
        }

        void Update()
        {
            if (!charging)
                return;
            currentForce += 0.02f;
            if (currentForce > 1)
                currentForce = 1f;
            if (plunger != null)
                plunger.transform.localPosition = restPosition + new Vector3(0f, -pullDistance * currentForce, 0f);
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetKeyUp(KeyCode.Return))
                release();
        }
    }
}
