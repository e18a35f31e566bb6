/*
 * Drives one draggable NGUI egg widget through its cracking stages and keeps several eggs from
 * overlapping. ChangeState swaps the prompt texture, toggles dragging and clickability, restarts
 * the base and effect animator layers and plays a sound. The final stage first tweens the egg to
 * CrackPosition and then fires OnStartCrack once. All enabled eggs share a static list. Pressing
 * an egg lifts its widget depths above every other egg. Releasing it restores the depths and
 * springs it to the nearest spot flush against a side of the movement area that does not collide
 * with eggs already along that side.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Activity
{
    /// <summary>
    /// The container, movement area, animator, prompt mesh and drag component are used without null
    /// checks, so they must be assigned; only the organizer bar and label are tested before use.
    /// </summary>
    public class Egg : MonoBehaviour
    {
        #region Class

        /// <summary>
        /// Logs animator state transitions by turning the full-path hash in AnimatorStateInfo back
        /// into the readable name registered in the constructor.
        /// </summary>
        sealed class EggAnimationHandler : Utility.StateMachineHandler
        {
            #region Public
            public EggAnimationHandler()
            {
                // Names must be full "Layer.State" paths because lookups use
                // stateInfo.fullPathHash; they match the states ChangeState plays on the two
                // layers.
                AddStateName("Base Layer.One_Loop");
                AddStateName("Base Layer.OneToTwo");
                AddStateName("Base Layer.Two_Loop");
                AddStateName("Base Layer.TwoToThree");
                AddStateName("Base Layer.Three_Loop");
                AddStateName("Base Layer.ThreeToOpen");

                AddStateName("Effect Layer.Effect_Dis");
                AddStateName("Effect Layer.Effect_1To2");
                AddStateName("Effect Layer.Effect_2To3");
            }
            #endregion
            #region Private
            private void AddStateName(string stateName)
            {
                // Null or empty names are skipped. Registering the same name twice makes
                // Dictionary.Add throw.
                if (!string.IsNullOrEmpty(stateName))
                    mStateNames.Add(Animator.StringToHash(stateName), stateName);
            }
            #endregion
            #region Implementation Of StateMachineHandler
            public void OnStateEnter(AnimatorStateInfo stateInfo, int layerIndex)
            {
                // A state not registered in the constructor makes the indexer throw
                // KeyNotFoundException instead of logging.
                Debug.Log("----------OnEnter : " + mStateNames[stateInfo.fullPathHash]);
            }

            public void OnStateExit(AnimatorStateInfo stateInfo, int layerIndex)
            {
                Debug.Log("----------OnExit : " + mStateNames[stateInfo.fullPathHash]);
            }

            public void OnStateUpdate(AnimatorStateInfo stateInfo, int layerIndex)
            {
            }

            public void OnStateMove(AnimatorStateInfo stateInfo, int layerIndex)
            {
            }

            public void OnStateIK(AnimatorStateInfo stateInfo, int layerIndex)
            {
                Debug.Log("OnIK : " + mStateNames[stateInfo.fullPathHash]);
            }

            public void OnStateMachineEnter(int stateMachinePathHash)
            {
                Debug.Log("OnStateMachineEnter");
            }

            public void OnStateMachineExit(int stateMachinePathHash)
            {
                Debug.Log("OnStateMachineExit");
            }
            #endregion
            #region Protected
            #endregion
            #region Properties
            #endregion
            #region Field
            /// <summary>
            /// Maps Animator.StringToHash of each full path back to that path; filled only by
            /// AddStateName.
            /// </summary>
            private Dictionary<int, string> mStateNames = new Dictionary<int, string>();
            #endregion
        }

        #endregion

        #region Enum

        /// <summary>
        /// Sides of the movement area an egg can be snapped against on release.
        /// </summary>
        private enum Edge { Left, Right, Top, Buttom };

        /// <summary>
        /// Stages handled by ChangeState. MoveToFinalPosition has no branch there, so passing it
        /// changes nothing.
        /// </summary>
        public enum State
        {
            Start,
            SlightlyCrack,
            SeriouslyCrack,
            MoveToFinalPosition,
            CompletelyCrack
        }
        #endregion
        #region Public
        #endregion
        #region Private

        #region Event Response

        #endregion
        #region Override


        #endregion
        #region IPointable Implementation
        #endregion
        #region Other
        #endregion
        #endregion
        #region Protected
        #endregion
        #region Properties

        /// <summary>
        /// Raised from OnClick only while mClickable is true, which only the SeriouslyCrack state
        /// sets.
        /// </summary>
        public Action OnClickEgg;
        /// <summary>
        /// One-shot callback: invoked when the egg reaches CrackPosition and starts opening, then
        /// cleared, so a later CompletelyCrack does not fire it again unless it is reassigned.
        /// </summary>
        public Action OnStartCrack;

        /// <summary>
        /// World-space rectangle of the container widget, used for every overlap and edge test. The
        /// size is the absolute difference between corners 0 and 2, which lie opposite each other,
        /// so it is positive whatever their order. The center is the widget transform's world
        /// position, and the z size stays 0.
        /// </summary>
        public Bounds Bounds
        {
            get
            {
                Vector3[] corners = container.worldCorners;
                Vector3 lelftTop = corners[0];
                Vector3 buttonRight = corners[2];

                Vector3 size = new Vector3(Mathf.Abs(lelftTop.x - buttonRight.x),
                    Mathf.Abs(lelftTop.y - buttonRight.y));
                return new Bounds(container.transform.position, size);
            }
        }

        /// <summary>
        /// Built the same way as Bounds but from the movementArea widget, the region eggs are
        /// snapped inside.
        /// </summary>
        public Bounds MovementBounds
        {
            get
            {
                Vector3[] corners = movementArea.worldCorners;
                Vector3 lelftTop = corners[0];
                Vector3 buttonRight = corners[2];

                Vector3 size = new Vector3(Mathf.Abs(lelftTop.x - buttonRight.x),
                    Mathf.Abs(lelftTop.y - buttonRight.y));
                return new Bounds(movementArea.transform.position, size);
            }
        }

        /// <summary>
        /// Target in the parent's local space: ChangeState compares it with
        /// transform.localPosition, and TweenPosition moves the local position.
        /// </summary>
        public Vector3 CrackPosition
        { get { return mCompletelyCrackPosition; } set { mCompletelyCrackPosition = value; } }
        #endregion
        #region Field
        [SerializeField]
        private UIWidget container;
        [SerializeField]
        private UIDragObject dragCompoment;
        [SerializeField]
        private UIWidget movementArea;
        [SerializeField]
        private GameObject organizerBar;
        [SerializeField]
        private UILabel organizerLabel;

        [SerializeField]
        private Animator animator;
        [SerializeField]
        private UIUnityRenderer promptMesh;
        [SerializeField]
        private Texture2D readyTexture;
        [SerializeField]
        private Texture2D startTexture;

        [SerializeField]
        private AudioClip startSound;
        [SerializeField]
        private AudioClip slightlyCrackSound;
        [SerializeField]
        private AudioClip seriouslyCrackSound;
        [SerializeField]
        private AudioClip completelyCrackSound;

        /// <summary>
        /// Shared by all eggs: how much depthRisedEgg's widgets were raised, so RevertDepth can
        /// subtract exactly that amount.
        /// </summary>
        private static int increasedDepth = 0;

        private bool mClickable = false;
        private Vector3 mCompletelyCrackPosition;

        /// <summary>
        /// Every enabled egg, kept by OnEnable and OnDisable. The depth and snapping code reads it
        /// to find the other eggs.
        /// </summary>
        private static List<Egg> list = new List<Egg>();
        /// <summary>
        /// The single egg whose depths are currently raised, or null.
        /// </summary>
        private static Egg depthRisedEgg = null;
        #endregion
        #region Implementation

        public void ChangeState(State state)
        {
            // Inactive eggs ignore state changes entirely.
            if (gameObject.activeSelf)
            {
                switch (state)
                {
                    case State.Start:
                    {
                        // The two early stages show readyTexture and keep the egg draggable but
                        // not clickable. Each case restarts both layers at normalized time 0, so
                        // repeating a state replays its animation.
                        promptMesh.material.mainTexture = readyTexture;
                        dragCompoment.enabled = true;

                        mClickable = false;

                        animator.Play("One_Loop", animator.GetLayerIndex("Base Layer"), 0);
                        animator.Play("Effect_Dis", animator.GetLayerIndex("Effect Layer"), 0);
                        var player = SoundPlayer.PlaySound(startSound);
                    }break;
                    case State.SlightlyCrack:
                    {
                        promptMesh.material.mainTexture = readyTexture;
                        dragCompoment.enabled = true;

                        mClickable = false;

                        animator.Play("OneToTwo", animator.GetLayerIndex("Base Layer"), 0);
                        animator.Play("Effect_1To2", animator.GetLayerIndex("Effect Layer"), 0);
                        var player = SoundPlayer.PlaySound(slightlyCrackSound);
                    }break;
                    case State.SeriouslyCrack:
                    {
                        // From this stage on the egg can no longer be dragged, and it shows
                        // startTexture.
                        promptMesh.material.mainTexture = startTexture;
                        dragCompoment.enabled = false;

                        mClickable = true;

                        animator.Play("TwoToThree", animator.GetLayerIndex("Base Layer"), 0);
                        animator.Play("Effect_2To3", animator.GetLayerIndex("Effect Layer"), 0);
                        var player = SoundPlayer.PlaySound(seriouslyCrackSound);
                    }break;
                    case State.CompletelyCrack:
                    {
                        promptMesh.material.mainTexture = startTexture;
                        dragCompoment.enabled = false;

                        mClickable = false;

                        float distance = (gameObject.transform.localPosition - mCompletelyCrackPosition).magnitude;
                        if (distance > 10)
                        {
                            // Moves at a constant 1600 local units per second; for example, 800
                            // units take 0.5 s. Within 10 units the tween is skipped and the egg
                            // opens at once.
                            float seconds = distance / (1600 * 1);

                            TweenPosition posTween = TweenPosition.Begin(gameObject, seconds, mCompletelyCrackPosition);
                            posTween.SetOnFinished(OnFinishedMoveToCarckPosition);
                            posTween.method = UITweener.Method.EaseInOut;
                        }
                        else
                            OnFinishedMoveToCarckPosition();
                    }break;
                }
            }
        }

        /// <summary>
        /// Takes the snap target from FindAppositePosition, already in local space, and lets
        /// SpringPosition pull the egg there; a higher strength reaches it faster.
        /// </summary>
        public void SpringAppositePosition(float strength)
        {
            Vector3 targetPos = FindAppositePosition();
            SpringPosition posSpring = SpringPosition.Begin(gameObject, targetPos, strength);
        }

        public void ShotOrganizer(string name)
        {
            // The check is on the label, but the bar is what gets activated.
            if (organizerLabel != null)
            {
                NGUITools.SetActive(organizerBar, true);
                organizerLabel.text = name;
            }
        }

        /// <summary>
        /// Runs when the CompletelyCrack tween finishes, or directly when the egg is already close
        /// to CrackPosition.
        /// </summary>
        private void OnFinishedMoveToCarckPosition()
        {
            animator.Play("ThreeToOpen", animator.GetLayerIndex("Base Layer"), 0);

            var player = SoundPlayer.PlaySound(completelyCrackSound);

            if (organizerBar != null)
                NGUITools.SetActive(organizerBar, false);
            if (OnStartCrack != null)
            {
                OnStartCrack();
                OnStartCrack = null;
            }
        }

        void Update()
        {
        }

		void OnEnable()
		{
			if (!list.Contains(this))
			{
				list.Add(this);
				// A newly added egg can sit above the currently raised egg, so the raise is
				// recomputed for depthRisedEgg. RiseDepth does nothing when it is null.
				RiseDepth(depthRisedEgg);
			}
		}

        void OnDisable()
        {
            if (list.Contains(this))
            {
                // A disabled raised egg is forgotten without lowering its widgets again, so the
                // shared depth state never points at an egg outside the list.
                if (depthRisedEgg == this)
                {
                    depthRisedEgg = null;
                    increasedDepth = 0;
                }

                list.Remove(this);
            }
        }

        void OnClick()
        {
            // Stops any spring started by the last release so the egg stays where it was clicked;
            // the click callback is still gated by mClickable.
            SpringPosition posSpring = GetComponent<SpringPosition>();
            if (posSpring != null)
                posSpring.enabled = false;

            if (mClickable && OnClickEgg != null)
                OnClickEgg();
        }

        /// <summary>
        /// NGUI press callback. Pressing brings this egg above all others. Releasing snaps it
        /// toward a side with spring strength 10, then puts the depths back.
        /// </summary>
        void OnPress(bool pressed)
        {
            if (pressed)
            {
                RiseDepth(this);
            }
            else
            {
                SpringAppositePosition(10);

                RevertDepth();
            }
        }

        /// <summary>
        /// Raises target's widgets so its lowest widget reaches the next free depth above every
        /// other egg. Example: the target's lowest depth is 5 and the highest next depth among the
        /// others is 12, so increasedDepth becomes 7 and every target widget gains 7. If the target
        /// is already on top, nothing changes and the previous depthRisedEgg and increasedDepth
        /// remain. A target missing from the list keeps targetMinDepth at 0.
        /// </summary>
        private void RiseDepth(Egg target)
        {
            if (target != null)
            {
                int targetMinDepth = 0;

                int otherMaxDepth = 0;
                for (int i = 0, max = list.Count; i < max; ++i)
                {
                    Egg egg = list[i];
                    if (egg == target)
                        targetMinDepth = egg.GetMinDepth();
                    else
                        otherMaxDepth = Mathf.Max(NGUITools.CalculateNextDepth(egg.gameObject), otherMaxDepth);
                }

                if (otherMaxDepth > targetMinDepth)
                {
                    depthRisedEgg = target;
                    // Replaces, rather than adds to, any earlier recorded increase.
                    increasedDepth = otherMaxDepth - targetMinDepth;
                    AdjustDepth(depthRisedEgg.gameObject, increasedDepth);
                }
            }
        }

        /// <summary>
        /// Undoes only the last recorded raise, on whichever egg holds it, then clears the shared
        /// state so a second call does nothing.
        /// </summary>
        private void RevertDepth()
        {
            if (increasedDepth > 0 && depthRisedEgg != null)
            {
                AdjustDepth(depthRisedEgg.gameObject, -increasedDepth);

                depthRisedEgg = null;
                increasedDepth = 0;
            }
        }

        private void AdjustDepth(GameObject go, int adjustment)
        {
            // Includes inactive children so hidden widgets keep their relative order when shown
            // later.
            UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);

            for (int i = 0, imax = widgets.Length; i < imax; ++i)
            {
                UIWidget w = widgets[i];
                w.depth = w.depth + adjustment;
            }
        }

        private int GetMinDepth()
        {
            // Stays int.MaxValue when the egg has no widgets.
            int min = int.MaxValue;
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget w in widgets)
                min = Mathf.Min(min, w.depth);
            return min;
        }

        /// <summary>
        /// Picks the closest legal snap spot. For each of the four sides it collects the eggs that
        /// would share that side's strip, asks for the shortest shift that reaches the side without
        /// hitting them, and keeps the shift with the smallest magnitude. On a tie the earlier side
        /// wins, in the order left, right, top, bottom. The result is converted into the parent's
        /// local space because SpringPosition moves localPosition.
        /// </summary>
        private Vector3 FindAppositePosition()
        {
            //find other's bonds
            Bounds bounds = Bounds;

            Bounds movementBounds = MovementBounds;
            List<Egg> leftEdgeEggs = GetCloseToSideEggs(Edge.Left, movementBounds, bounds);
            List<Egg> rightEdgeEggs = GetCloseToSideEggs(Edge.Right, movementBounds, bounds);
            List<Egg> topEdgeEggs = GetCloseToSideEggs(Edge.Top, movementBounds, bounds);
            List<Egg> buttomEdgeEggs = GetCloseToSideEggs(Edge.Buttom, movementBounds, bounds);

            Vector3 leftOffset = GetDistanceToEdgeAvoidOther(Edge.Left, movementBounds, leftEdgeEggs);
            Vector3 rightOffset = GetDistanceToEdgeAvoidOther(Edge.Right, movementBounds, rightEdgeEggs);
            Vector3 topOffset = GetDistanceToEdgeAvoidOther(Edge.Top, movementBounds, topEdgeEggs);
            Vector3 buttomOffset = GetDistanceToEdgeAvoidOther(Edge.Buttom, movementBounds, buttomEdgeEggs);

            // Keeps the magnitude finite: |(m, m)| = sqrt(2·m²) = sqrt(float.MaxValue).
            // GetDistanceToEdgeAvoidOther returns the same value when a side has no room, so such
            // a side loses to any ordinary offset.
            float max = Mathf.Sqrt(float.MaxValue / 2);
            Vector3 minOffset = new Vector3(max, max);
            if (leftOffset.magnitude < minOffset.magnitude)
                minOffset = leftOffset;
            if (rightOffset.magnitude < minOffset.magnitude)
                minOffset = rightOffset;
            if (topOffset.magnitude < minOffset.magnitude)
                minOffset = topOffset;
            if (buttomOffset.magnitude < minOffset.magnitude)
                minOffset = buttomOffset;
			bounds.center += minOffset;
            return transform.parent.InverseTransformPoint(bounds.center);
        }

        /// <summary>
        /// Returns the other eggs whose span across the edge overlaps the strip this egg would
        /// occupy when flush against that edge. For Left, distance is how far the other egg's right
        /// side lies from the area's left edge, and overlap exists when 0 &lt; distance &lt; own
        /// width + other width. Example: own width 100, other width 80, distance 150. The other egg
        /// spans 70..150 and this egg would span 0..100; since 150 &lt; 180, it is included. The
        /// 0.001 margins drop eggs that merely touch.
        /// </summary>
        private List<Egg> GetCloseToSideEggs(Edge edge, Bounds edgeBounds, Bounds needBounds)
        {
            List<Egg> closeEggs = new List<Egg>();
            for (int i = 0, max = list.Count; i < max; ++i)
            {
                Egg other = list[i];
                Bounds otherBounds = other.Bounds;
                if (other == this)
                    continue;

                float needRange = 0f;
                float distance = 0f;
                switch (edge)
                {
                    case Edge.Left:
                    {
                        needRange = needBounds.size.x + otherBounds.size.x;
                        distance = otherBounds.max.x - edgeBounds.min.x;
                        break;
                    }
                    case Edge.Right:
                    {
                        needRange = needBounds.size.x + otherBounds.size.x;
                        distance = edgeBounds.max.x - otherBounds.min.x;
                        break;
                    }
                    // Top and Bottom mirror this on the y axis, measured down from the area's top
                    // or up from its bottom.
                    case Edge.Top:
                    {
                        needRange = needBounds.size.y + otherBounds.size.y;
                        distance = edgeBounds.max.y - otherBounds.min.y;
                        break;
                    }
                    case Edge.Buttom:
                    {
                        needRange = needBounds.size.y + otherBounds.size.y;
                        distance = otherBounds.max.y - edgeBounds.min.y;
                        break;
                    }
                }

                if (distance > 0.001f &&
                    0.001f < needRange - distance)
                    closeEggs.Add(other);
            }

            return closeEggs;
        }

        /// <summary>
        /// Finds the shortest shift that puts this egg flush on the given side without intersecting
        /// edgeEggs. It starts from GetDistanceToEdge and sorts the edge eggs along the side; the
        /// sort changes the caller's list in place. If the shifted box hits an egg, it searches for
        /// gaps toward larger and smaller coordinates from the first hit. The smaller of the two
        /// shifts wins. When neither direction has a gap, it returns the same large value
        /// FindAppositePosition starts from.
        /// </summary>
        private Vector3 GetDistanceToEdgeAvoidOther(Edge edge, Bounds edgeBounds, List<Egg> edgeEggs)
        {
            //get distance to edge
            Vector3 edgeOffset = GetDistanceToEdge(edge, edgeBounds);

            if (edge == Edge.Left || edge == Edge.Right)
                edgeEggs.Sort((a,b)=> 
                {
                    float yCompare = a.Bounds.center.y - b.Bounds.center.y;
                    if (yCompare > 0)
                        return 1;
                    else if (yCompare < 0)
                        return -1;
                    else
                        return 0;
                    
                });
            else
                edgeEggs.Sort((a,b)=> 
                {
                    float xCompare = a.Bounds.center.x - b.Bounds.center.x;
                    if (xCompare > 0)
                        return 1;
                    else if (xCompare < 0)
                        return -1;
                    else
                        return 0;
                    
                });
            
            //check if the edge has our, move to origin position if not

            Bounds newBounds = Bounds;
            newBounds.center += edgeOffset;

            // Index of the first egg, in sorted order, that the flush box hits; gaps are only
            // tried from there outward.
            int needFindIndex = -1;
            for (int i = 0, max = edgeEggs.Count; i < max; ++i)
            {
                if (newBounds.Intersects(edgeEggs[i].Bounds))
                {
                    needFindIndex = i;
                    break;
                }
            }

            if (needFindIndex < 0)
                return edgeOffset;

            // Example on the Left side: area y 0..500, flush box y 200..300, sorted eggs A
            // 150..250 and B 400..480, so A is hit first. The positive search finds the 150-unit
            // gap between A and B and shifts by +50, giving a box at 250..350. The negative search
            // at index 0 checks the 150 units below A and shifts by 150−300 = −150. The +50 shift
            // is smaller, so it is returned added to edgeOffset.
            Vector3 positiveOffset = new Vector3(float.MaxValue, float.MaxValue);
            for (int i = needFindIndex, max = edgeEggs.Count; i < max; ++i)
            {
                // For the last egg, the gap runs from its far side to the end of the area
                // (compareMax true). Otherwise the gap lies between egg i and egg i+1, and the box
                // is placed right after egg i.
                if (i == max - 1)
                {
                    Egg needCheckEgg = edgeEggs[i];
                    if (HasEnoughSpace(edge, newBounds.size, edgeBounds, 
                        needCheckEgg.Bounds, true))
                    {
                        // Aligns the box's min with the egg's max. For Left and Right the x
                        // component becomes 0, so the x check below still tells a found shift from
                        // the float.MaxValue marker.
                        if (edge == Edge.Left || edge == Edge.Right)
                            positiveOffset = new Vector3(0, needCheckEgg.Bounds.max.y - newBounds.min.y);
                        else
                            positiveOffset = new Vector3(needCheckEgg.Bounds.max.x - newBounds.min.x, 0);
                        break;
                    }
                }
                else
                {
                    Egg needCheckEggA = edgeEggs[i];
                    Egg needCheckEggB = edgeEggs[i + 1];
                    if (HasEnoughSpace(edge,newBounds.size, 
                        needCheckEggA.Bounds, needCheckEggB.Bounds))
                    {
                        if (edge == Edge.Left || edge == Edge.Right)
                            positiveOffset = new Vector3(0, needCheckEggA.Bounds.max.y - newBounds.min.y);
                        else
                            positiveOffset = new Vector3(needCheckEggA.Bounds.max.x - newBounds.min.x, 0);
                        break;
                    }
                }
            }

            Vector3 negativeOffset = new Vector3(float.MaxValue,float.MaxValue);
            // Mirror search toward smaller coordinates. At index 0 the gap runs from the area's
            // min to the egg's min; otherwise it lies between egg i and the egg before it. The
            // box's max is aligned with egg i's min.
            for (int i = needFindIndex; i >= 0; --i)
            {
                if (i == 0)
                {
                    Egg needCheckEgg = edgeEggs[i];
                    if (HasEnoughSpace(edge, newBounds.size, edgeBounds, 
                        needCheckEgg.Bounds, false))
                    {
                        if (edge == Edge.Left || edge == Edge.Right)
                            negativeOffset = new Vector3(0, needCheckEgg.Bounds.min.y - newBounds.max.y);
                        else
                            negativeOffset = new Vector3(needCheckEgg.Bounds.min.x - newBounds.max.x, 0);
                        break;
                    }
                }
                else
                {
                    Egg needCheckEggA = edgeEggs[i];
                    Egg needCheckEggB = edgeEggs[i - 1];
                    if (HasEnoughSpace(edge, newBounds.size, 
                        needCheckEggA.Bounds, needCheckEggB.Bounds))
                    {
                        if (edge == Edge.Left || edge == Edge.Right)
                            negativeOffset = new Vector3(0, needCheckEggA.Bounds.min.y - newBounds.max.y);
                        else
                            negativeOffset = new Vector3(needCheckEggA.Bounds.min.x - newBounds.max.x, 0);
                        break;
                    }
                }
            }

            //conbin the offset
            if (positiveOffset.x == float.MaxValue && negativeOffset.x == float.MaxValue)
            {
                // float.MaxValue in x marks a direction where no gap was found.
                float max = Mathf.Sqrt(float.MaxValue / 2);
                return new Vector3(max, max);
            }
            else if (positiveOffset.x == float.MaxValue)
                return edgeOffset + negativeOffset;
            else if (negativeOffset.x == float.MaxValue)
                return edgeOffset + positiveOffset;
            else
            {
                // Squared lengths are enough to order the two shifts. Equal lengths choose the
                // positive shift.
                if (positiveOffset.sqrMagnitude > negativeOffset.sqrMagnitude)
                    return edgeOffset + negativeOffset;
                else
                    return edgeOffset + positiveOffset;
            }
        }

        /// <summary>
        /// Measures the gap between two boxes along the side: vertical for Left and Right,
        /// horizontal for Top and Bottom. After the swap otherA has the larger center, so the gap
        /// is otherA.min minus otherB.max. That gap is taken as an absolute value and compared with
        /// the egg's size on that axis.
        /// </summary>
        private bool HasEnoughSpace(Edge edge, Vector3 needSpace, 
            Bounds otherA, Bounds otherB)
        {
            if (edge == Edge.Left || edge == Edge.Right) //have vertical space
            {
                if (otherA.center.y < otherB.center.y)
                {
                    Bounds temp = new Bounds(otherB.center, otherB.size);
                    otherB = otherA;
                    otherA = temp;
                }

                float spaceDistance = Mathf.Abs(otherA.min.y - otherB.max.y);
                return spaceDistance >= needSpace.y;
            }
            else if (edge == Edge.Buttom || edge == Edge.Top) //have horizontal space
            {
                if (otherA.center.x < otherB.center.x)
                {
                    Bounds temp = new Bounds(otherB.center, otherB.size);
                    otherB = otherA;
                    otherA = temp;
                }

                float spaceDistance = Mathf.Abs(otherA.min.x - otherB.max.x);
                return spaceDistance >= needSpace.x;
            }

            // Reached only for a value outside the four Edge members.
            return false;
        }

        /// <summary>
        /// Measures the gap between an egg and one end of the area along the side. With compareMax
        /// it runs from the egg's max to the area's max; otherwise it runs from the area's min to
        /// the egg's min. The gap must be at least the egg's size on that axis.
        /// </summary>
        private bool HasEnoughSpace(Edge edge, Vector3 needSpace, 
            Bounds edgeBounds, Bounds other, bool compareMax)
        {
            if (edge == Edge.Left || edge == Edge.Right)
            {
                float space = 0f;
                if (compareMax)
                    space = Mathf.Abs(edgeBounds.max.y - other.max.y);
                else
                    space = Mathf.Abs(edgeBounds.min.y - other.min.y);

                return space >= needSpace.y;
            }
            else if (edge == Edge.Top || edge == Edge.Buttom)
            {
                float space = 0f;
                if (compareMax)
                    space = Mathf.Abs(edgeBounds.max.x - other.max.x);
                else
                    space = Mathf.Abs(edgeBounds.min.x - other.min.x);

                return space >= needSpace.x;
            }

            return false;
        }

        /// <summary>
        /// Returns the world offset that moves this egg flush against the given side and, on the
        /// other axis, back inside the area if it sticks out. Example: area x −400..400 and y
        /// −500..500, egg x −350..−250 and y 450..550. For Left this gives xOffset −50 and, because
        /// the egg pokes past the top, yOffset −50. When the egg is taller than the area, the min
        /// test wins and aligns the bottoms.
        /// </summary>
        private Vector3 GetDistanceToEdge(Edge edge, Bounds edgeBounds)
        {
            Bounds bounds = Bounds;

            // For the four Edge members both starting values are replaced: the switch sets one
            // axis and the clamp step below sets the other.
            float xOffset = float.MaxValue;
            float yOffset = float.MaxValue;
            switch (edge)
            {
                case Edge.Left:
                {
                    xOffset = edgeBounds.min.x - bounds.min.x;
                }break;
                case Edge.Right:
                {
                    xOffset = edgeBounds.max.x - bounds.max.x;
                }break;
                case Edge.Top:
                {
                    yOffset = edgeBounds.max.y - bounds.max.y;
                }break;
                case Edge.Buttom:
                {
                    yOffset = edgeBounds.min.y - bounds.min.y;
                }break;
            }

            if (edge == Edge.Left || edge == Edge.Right)
            {
                if (bounds.min.y < edgeBounds.min.y)
                    yOffset = edgeBounds.min.y - bounds.min.y;
                else if (bounds.max.y > edgeBounds.max.y)
                    yOffset = edgeBounds.max.y - bounds.max.y;
                else
                    yOffset = 0f;
            }
            else if (edge == Edge.Top || edge == Edge.Buttom)
            {
                if (bounds.min.x < edgeBounds.min.x)
                    xOffset = edgeBounds.min.x - bounds.min.x;
                else if (bounds.max.x > edgeBounds.max.x)
                    xOffset = edgeBounds.max.x - bounds.max.x;
                else
                    xOffset = 0f;
            }

            return new Vector3(xOffset, yOffset);
        }

        /// <summary>
        /// Debug shortcut mapping F1 to F4 onto the four stages ChangeState handles. It reads
        /// key-down, so each key press triggers one change.
        /// </summary>
        private void processKeyPress()
        {
            if (Input.GetKeyDown(KeyCode.F1))
                ChangeState(State.Start);
            if (Input.GetKeyDown(KeyCode.F2))
                ChangeState(State.SlightlyCrack);
            if (Input.GetKeyDown(KeyCode.F3))
                ChangeState(State.SeriouslyCrack);
            if (Input.GetKeyDown(KeyCode.F4))
                ChangeState(State.CompletelyCrack);
        }
        #endregion
    }
}
