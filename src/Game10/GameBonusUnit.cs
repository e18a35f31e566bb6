/*
 * Animates one bonus grid cell frame by frame. StartAnim_State1 spins the cell toward CenterPoint,
 * and StartAnim_State2 spins it toward AgainPoint while that point climbs. Both end after 31
 * frames by snapping back to the position saved in Awake and returning to IDLE. The second
 * animation also sets the sprite's alpha to 0 and calls State2UnitEnd on the GameBonusAnim of the
 * parent object.
 */
using UnityEngine;

namespace Game10
{
    public class GameBonusUnit : MonoBehaviour
    {
        public Transform CenterPoint;
        public Transform AgainPoint;
        public enum STATE
        {
            IDLE,
            StartAnim_State1,
            StartAnim_State2,
        }

        private Vector3 OriginalPos = new Vector3(0f, 0f, 0f);
        private Vector3 SetPos = new Vector3(0f, 0f, 0f);
        private GameBonusAnim m_parent;


        public float RotateSpeed_Grids;

        private int TimeCount;
        private float Speed ;
        private float Speed_2;
        public int RunTime;
        private UISprite UI_MySprite;
        private bool isState2;
        public STATE m_State;

        void Awake()
        {
            m_parent = transform.parent.gameObject.GetComponent<GameBonusAnim>();
            OriginalPos = transform.localPosition;
            // Per-frame step that covers the distance to CenterPoint in RunTime frames; a distance
            // of 300 with RunTime 30 gives 10 units per frame.
            Speed = Vector3.Distance(transform.localPosition, CenterPoint.transform.localPosition) / RunTime;
            UI_MySprite = this.GetComponent<UISprite>();

        }
		
        void Update()
        {

            switch (m_State)
            {
                case STATE.StartAnim_State1:
                    {
                        TimeCount++;
                        // Frames 1 to 31 animate; on frame 32 the cell resets and goes idle.
                        if (TimeCount <= 31)
                        {
                            // Double speed reaches the center in half of RunTime frames;
                            // MoveTowards stops at the target instead of overshooting.
                            if (isState2)
                            {
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, CenterPoint.transform.localPosition, Speed_2);
                            }
                            else
                            {
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, CenterPoint.transform.localPosition, Speed);
                            }
                            // Rotates RotateSpeed_Grids degrees about z every frame.
                            transform.Rotate(0, 0, RotateSpeed_Grids);


                        }
                        else
                        {
                            TimeCount = 0;
                            transform.localPosition = OriginalPos;
                            transform.eulerAngles = new Vector3(0, 0, 0);
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                case STATE.StartAnim_State2:
                    {
                        TimeCount++;
                        if(TimeCount <= 31)
                        {
                            // AgainPoint rises as 0.4 times the frame count squared until it has
                            // passed 280, then is held at 280. Frame 26 gives 270.4, frame 27
                            // gives 291.6 because the check still sees 270.4, and frame 28 clamps
                            // to 280.
                            if(AgainPoint.localPosition.y < 280f)
                            {
                                SetPos.y = TimeCount * TimeCount * 0.4f;
                            }
                            else
                            {
                                SetPos.y = 280f;
                            }
                            AgainPoint.localPosition = SetPos;
                            // The step grows with the square of the frame count (0.05 * 10 * 10 =
                            // 5 units at frame 10), so the cell speeds up as it follows the point.
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, AgainPoint.transform.localPosition, TimeCount * TimeCount * 0.05f);
                            transform.Rotate(0, 0, RotateSpeed_Grids);
                        }
                        else
                        {
                            SetAlpha(0f);
                            // Notifies the parent that this cell finished, before its position is
                            // reset.
                            m_parent.State2UnitEnd();
                            TimeCount = 0;
                            transform.localPosition = OriginalPos;
                            transform.eulerAngles = new Vector3(0, 0, 0);
                            m_State = STATE.IDLE;
                        }
                        break;
                    }
                    

            }
	        
        }
        public void StartAnim_State1(bool _isState2)
        {
            isState2 = _isState2;
            // Speed comes from Awake, so this must be called after the object has awoken.
            Speed_2 = Speed * 2f;
            TimeCount = 0;
            m_State = STATE.StartAnim_State1;
        }
        public void StartAnim_State2()
        {
            TimeCount = 0;
            m_State = STATE.StartAnim_State2;
            // x stays at 330 for the whole animation; Update changes only y.
            SetPos.x = 330f;
            SetPos.y = 1f;
            AgainPoint.localPosition = SetPos;
        }
        public void SetAlpha(float alpha)
        {
            UI_MySprite.alpha = alpha;
        }
    }

}
