/*
 * Runs a prize-multiplier wheel. When card data arrives, it fills 20 wheel slots with a shuffled
 * set of multipliers and reveals them one by one. It then spins two rotation tweens so that the
 * slot holding the awarded multiplier ends at the top. After WheelAniFinished has been called
 * twice, Update plays a frame-counted result sequence that counts up the total win and enables the
 * exchange button, whose click raises OnClickExchangeBtnEvent and stops all sounds. The expected
 * order is RcvCardData (which calls Init, SetRandomIndex and starts SetItemListRoteData), then the
 * tween callbacks, then the button; m_listItemValue is the shared state built, reordered and read
 * along that path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lobby;
using UnityEngine;
using UnityEngine.UI;
using Utility;
namespace Lobby
{
	public class RateWheelPage : MonoBehaviour
	{
		public GameObject m_roultte;
		public GameObject m_itemList;
		public GameObject m_cardItemPrefab;
		public GameObject m_needle;

        private GameObject m_roulettePanel;

		public UISprite m_selectItemLight;
        public UIEventListener.VoidDelegate onClickClose;

		public UIButton m_btnExchange;
        public event Action<System.Object> OnClickExchangeBtnEvent;

        public RunScoreManager m_Score;
        public UIWidget m_runBeforeWidget;
        public UIWidget m_runBeforeAfterWidget;
        public NumberDisplayer m_numberDisplayer;

        private int m_iPrizeIndex;
		private int m_RoultteStopIndex;
        
		private float m_fPrizeKind;
        private int m_iTotalWinMoney;

		private static int m_iFixedAngle;
 		private bool m_bCcw;

		private int m_iStatus = 0;

		private float m_fTotalSpin =0.0f;

		public TweenRotation m_wheelAni;
		public TweenRotation m_wheelAni2;

		private float m_fShmForce;
		private float m_fFinalDestination;
		private float m_fDifference ;


		public AudioClip m_backgroundSound;
		public AudioClip m_wheelStopAudioClip;
        public AudioClip m_runAudioClip;
        public AudioClip m_startRunAudioClip;
        public AudioClip m_multiple1AudioClip;
        public AudioClip m_multiple2AudioClip;
        public AudioClip m_scoreAudioClip;
        public AudioClip m_resultAudioClip;
        private AudioSource m_bgMusic;
        private AudioSource m_runAudioSource;
        private AudioSource m_scoreAudioSource;



		/// <summary>
		/// One multiplier value and how many wheel slots carry it; Init expands each Rate into
		/// m_fCount copies of m_fRate.
		/// </summary>
		public class Rate
		{
			public float m_fRate = 0.0f;
			public float m_fCount = 0.0f;
			public Rate( float rate , float count )
			{
				this.m_fRate = rate;
				this.m_fCount = count;
			}
		}
			
		private float m_iTimer ;

        private List<float> m_listItemValue = new List<float>();

        /// <summary>
        /// Slots where SetRandomIndex may place the single highest multiplier; they sit five slots
        /// apart, 90 degrees on a 20-slot wheel.
        /// </summary>
        private List<int> m_listSpecialIndex = new List<int>(){1, 6, 11, 16};

		/// <summary>
		/// Cached slot sprites, created on the first spin and reused by later spins.
		/// </summary>
		private UISprite[] m_itemSprite = new UISprite[20];


        /// <summary>
        /// Full turns added to every spin before it settles, so the wheel visibly spins even when
        /// the target slot is close.
        /// </summary>
        private int m_iMinimumRotate = 6;
		private float m_fDestination = 90.0f;


		private Vector3 m_vec3Start = new Vector3( 0f,0f,0f );
		private Vector3 m_vec3End = new Vector3( 0f, 0f , 0f );

		private Vector3 m_vecTempVector = new Vector3();

		private List<Rate> m_rateCount = new List<Rate>();
        
        private int m_iFinishedCount;

        /// <summary>
        /// Subscribes only while the page is enabled, and skips the subscription when XMain is
        /// being destroyed; OnDisable removes it under the same guard.
        /// </summary>
        void OnEnable()
        {
            if (!XMain.isDestroy)
            {
                XMain.instance.onPressEscapeEvent += OnPressEscape;
            }
        }

        void OnDisable()
        {
            if (XMain.isDestroy)
                return;
            XMain.instance.onPressEscapeEvent -= OnPressEscape;
        }

        void OnPressEscape(object sender)
        {
            // Escape shows a system message box and does not close the page.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(120011), null, null, MsgBoxType.MsgBoxType_Ok);
        }

        public void RcvCardData(float prizeKindData , float gameWinMoney, int totalWinMoney)
        {
            Init();
            this.m_fPrizeKind = prizeKindData;
            this.m_iTotalWinMoney = totalWinMoney;
            // Truncates toward zero, so a win of 12.9 is shown as 12.
            m_numberDisplayer.SetNum((int)gameWinMoney);
            SetRandomIndex();
            StartCoroutine(SetItemListRoteData());
        }
		/// <summary>
		/// Resets the per-spin counters and rebuilds m_listItemValue in sorted order;
		/// SetRandomIndex must run after this to shuffle it.
		/// </summary>
		public void Init(){

            m_bgMusic = SoundPlayer.PlayOnlyOne(m_backgroundSound, true);
            m_bgMusic.volume = SoundPlayer.mSoundVolume * 0.4f;
            EventDelegate.Add(m_btnExchange.onClick,new EventDelegate.Callback(this.OnClickExchangeBtn));
			m_btnExchange.isEnabled = false;
           
            m_iFinishedCount = 0;
            m_iTimer = 0;
            m_rateCount.Clear();
            m_listItemValue.Clear();
            // The counts sum to 5+4+3+3+2+2+1 = 20, one value per wheel slot, and the last entry
            // added is the single 5.0 that SetRandomIndex takes from the end of the list.
            m_rateCount.Add(new Rate(2.0f, 5.0f));
            m_rateCount.Add(new Rate(2.5f, 4.0f));
            m_rateCount.Add(new Rate(3.0f, 3.0f));
            m_rateCount.Add(new Rate(3.5f, 3.0f));
            m_rateCount.Add(new Rate(4.0f, 2.0f));
            m_rateCount.Add(new Rate(4.5f, 2.0f));
            m_rateCount.Add(new Rate(5.0f, 1.0f));
            for (var i = 0; i < m_rateCount.Count; i++)
            {
                for (var j = 0; j < m_rateCount[i].m_fCount; j++)
                {
                    m_listItemValue.Add(m_rateCount[i].m_fRate);
                }
            }

            m_runBeforeWidget.alpha = 1;
            m_runBeforeAfterWidget.alpha = 0;
		}


        private void Update()
        {
            // Status 0 is idle; status 1 is set by the second WheelAniFinished call and runs the
            // result sequence counted in frames, not seconds.
            if (m_iStatus == 0)
            {
            }
            else if (m_iStatus == 1)
            {
                m_iTimer++;
                // At frame 15 the pre-spin widget is swapped for the result widget and the
                // multiplier sound plays; at frame 25 the looping score sound and the count-up
                // start.
                if (m_iTimer == 15)
                {
                    m_runBeforeWidget.alpha = 0;
                    m_runBeforeAfterWidget.alpha = 1;
                    SowePrize();
                }

                if (m_iTimer == 25)
                {
                    m_scoreAudioSource = SoundPlayer.PlaySound(m_scoreAudioClip,true,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound);
                    m_scoreAudioSource.volume = SoundPlayer.mSoundVolume;

                    m_Score.SetScore(m_iTotalWinMoney);
                    m_Score.StartShow(true);
                }
                else if (m_iTimer >= 26)
                {
                    // From frame 26 on, this polls the score display each frame until the count-up
                    // finishes, then stops the loop, plays the result sound, enables the exchange
                    // button and returns to idle.
                    if (m_Score.IsRunOver_Add())
                    {
                        if (m_scoreAudioSource != null)
                        {
                            m_scoreAudioSource.Stop();
                            m_scoreAudioSource = null;
                        }

                        SoundPlayer.PlaySound(m_resultAudioClip,false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
                        m_btnExchange.isEnabled = true;
                        m_iStatus = 0;
                    }
                }
            }
            
        }

        public IEnumerator SetItemListRoteData()
        {
            // The two-second pause comes before slot setup; the angle correction then reads the
            // wheel's resting angle from the previous spin.
            yield return new WaitForSeconds(2);
            ReviseItemAngles();
			
			var prizeIndexs = new List<int>();

            for (int i = 0; i < 20; i++)
            {
                if (m_listItemValue[i] == m_fPrizeKind)
                {
                    prizeIndexs.Add(i);
                }
            }

            // Multipliers repeat on the wheel, so the lowest-numbered slot holding the awarded
            // value is the one the wheel stops on.
            m_iPrizeIndex = prizeIndexs[0];

            for (var i = 0; i < 20; i++)
            {
				
                // Each slot sits on a circle of radius 340 at -18 degrees per index; for example,
                // slot 5 is rotated -90 degrees about z, moving (0,340) to (340,0).
                if (m_itemSprite[i] == null)
                {
                    GameObject item = Instantiate(m_cardItemPrefab);
				
                    item.transform.parent = m_itemList.transform;

                    item.transform.localScale = new Vector3(1, 1, 1);

                    Vector3 pivotVector = new Vector3(0, 0, 0);
                    Vector3 tempVector = new Vector3(0, 340, 0);
                    Vector3 anglesVector = new Vector3(0, 0, -(18 * i));
                    Vector3 rotateVector = RotatePointAroundPivot(tempVector, pivotVector, anglesVector);
                    item.transform.localPosition = new Vector3(rotateVector.x, rotateVector.y, rotateVector.z);
                    item.transform.localEulerAngles = new Vector3(0, 0, -18 * i);
                    item.name = i + "";
                    m_itemSprite[i] = item.GetComponent<UISprite>();
                }
                if ( i  == m_iPrizeIndex)
                {
                    m_itemSprite[i].spriteName = SetUISpriteName(m_fPrizeKind);
                }
                else
                {
                    m_itemSprite[i].spriteName = SetUISpriteName(m_listItemValue[i]);
                }

                // Sprites appear one at a time, 0.05 s apart, so revealing all 20 takes about one
                // second.
                yield return new WaitForSeconds(0.05f);
            }
            m_RoultteStopIndex = m_iPrizeIndex;

            prizeIndexs.Clear();

			if (m_bCcw) {
				m_vecTempVector.z  = m_fTotalSpin;
			}else {
				m_vecTempVector.z = m_fTotalSpin * -1.0f;
			}
		
			m_fTotalSpin = m_fTotalSpin %360;

			m_fDestination = m_RoultteStopIndex;
			m_roultte.transform.localEulerAngles = m_vecTempVector;
            m_itemList.transform.localEulerAngles = m_vecTempVector;

            SoundPlayer.PlaySound(m_startRunAudioClip,false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
            m_runAudioSource = SoundPlayer.PlaySound(m_runAudioClip,true,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound);
            m_runAudioSource.volume = SoundPlayer.mSoundVolume;
            
			
			
			if (!m_bCcw)
			{
			
				// Item i sits at -18*i degrees, so turning by -(20-i)*18 brings it back to the
				// top. For example, prize slot 3 gives 17 slots, 306 degrees, plus 6*360 = 2466,
				// and the tween ends at -2466 degrees.
				m_fDestination = 20.0f - m_fDestination;
			}


			m_fDifference = m_fDestination * 18;

			m_fDifference = m_fDifference + ( m_iMinimumRotate *360 );
			m_fFinalDestination = m_fTotalSpin + m_fDifference;
			m_vec3End.z = -m_fFinalDestination;

			// Both tweens start from zero rotation and get the same end angle, keeping the wheel
			// and the item list aligned.
			m_wheelAni.from = m_vec3Start;
			m_wheelAni.to = m_vec3End;
			m_wheelAni.enabled = true;
			m_wheelAni.PlayForward ();

			m_wheelAni2.from = m_vec3Start;
			m_wheelAni2.to = m_vec3End;
			m_wheelAni2.enabled = true;
			m_wheelAni2.PlayForward ();

        }
        //********在两个项目打通之前自己生成轮盘上的信息
        public void SetRandomIndex()
        {

            // Puts the last list value (the 5.0) into one randomly chosen special slot, then fills
            // the other 19 slots by drawing the remaining 19 values without replacement.
            var randomFirst = 0;
            var count = 0;
            var randomCount = new float[20];
            count = UnityEngine.Random.Range(0, m_listSpecialIndex.Count);
            randomCount[m_listSpecialIndex[count]] = m_listItemValue[m_listItemValue.Count - 1];
            m_listItemValue.RemoveAt(m_listItemValue.Count - 1);

            for (var i = 0; i < 20; i++)
            {
                //不填充之前确定的特殊位置
                if (i != m_listSpecialIndex[count])
                {
                    randomFirst = UnityEngine.Random.Range(0, m_listItemValue.Count);
                    randomCount[i] = m_listItemValue[randomFirst];
                    m_listItemValue.RemoveAt(randomFirst);
                }
            }

            // The draws empty m_listItemValue, so appending the 20 drawn values leaves it holding
            // the new slot order that SetItemListRoteData reads.
            for (var i = 0; i < 20; i++)
            {
                m_listItemValue.Add(randomCount[i]);
            }
        }

		/// <summary>
		/// 确定停止后点击兑换按钮（响应切换兑换借口）
		/// </summary>
		private void OnClickExchangeBtn()
		{
            // Sends this page as the event argument before Clear stops the sounds and resets the
            // needle.
            if (OnClickExchangeBtnEvent != null)
            {
                OnClickExchangeBtnEvent(this);
            }

		    Clear();

		}


		/// <summary>
		/// 转盘旋转动画结束后调用
		/// </summary>
		public void WheelAniFinished(){

            // The first call shows the selection light, plays the stop sound and ends the spin
            // loop; the second switches Update into the result sequence; later calls do nothing
            // until Init resets the count.
            m_iFinishedCount++;
            if (m_iFinishedCount == 1)
            {
                m_selectItemLight.alpha = 1;
                SoundPlayer.PlaySound(m_wheelStopAudioClip,false,SoundPlayer.FadeType.None,SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;

                if (m_runAudioSource != null)
                {
                    m_runAudioSource.Stop();
                    m_runAudioSource = null;
                }
            }
            else if (m_iFinishedCount == 2)
            {

                m_iStatus = 1;
            }
		}

        void SowePrize()
        {
            // Multipliers up to 3.0 get the first sound, and larger ones get the second.
            if (m_fPrizeKind <= 3.0f)
            {
                SoundPlayer.PlaySound(m_multiple1AudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
            }
            else
            {
                SoundPlayer.PlaySound(m_multiple2AudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound).volume = SoundPlayer.mSoundVolume;
            }
        }
        /// <summary>
        /// 带入奖金倍数返回轮盘中倍数的图片资源名称
        /// </summary>
        string SetUISpriteName(float multiple)
        {
            // Builds the sprite name from the float's text form, so 2.5 gives "rate2.5" and 2.0
            // gives "rate2".
            return "rate" + multiple.ToString();
        }

		/// <summary>
		/// 旋转坐标计算
		/// </summary>
		public  Vector3 RotatePointAroundPivot(Vector3 point , Vector3 pivot , Vector3 angles){
			Vector3 dir = point - pivot; // get point direction relative to pivot
			dir = Quaternion.Euler(angles) * dir; // rotate it
			point = dir + pivot; // calculate rotated point
			return point; // return it
		}
		
		/// <summary>
		/// 判断使用什么概率的停止值
		/// </summary>
		public int StopIndex( int BoxKind){

			int ItemNumber = 0;

            int BoxIndex= -1;


			int[] boList = new int[20];
			ItemNumber = boList[UnityEngine.Random.Range( 0 , BoxIndex+1 )];
			return ItemNumber;
		
		}
		
		//防止最后转盘随机成上一局的停止数据
		//将转到未知角度的转盘与物体的角度矫正
		private void ReviseItemAngles()
		{
			// Sets the item list's angle to the wheel's offset within one 18-degree slot, so items
			// line up with the slots whatever angle the last spin ended at.
			if (m_roultte.transform.localEulerAngles.z == 0f)
			{
                m_itemList.transform.localEulerAngles = new Vector3(0, 0, 0);
			}
			else if (m_roultte.transform.localEulerAngles.z < 0f)
			{
				var beishu = (int) (m_roultte.transform.localEulerAngles.z/18.0f);
				var yushu = m_roultte.transform.localEulerAngles.z - beishu*18;
				if (yushu < -9)
				{
                    m_itemList.transform.localEulerAngles = new Vector3(0, 0, yushu + 9);
				}
				else if (yushu > -9)
				{
                    m_itemList.transform.localEulerAngles = new Vector3(0, 0, yushu);
				}
			}
			else if (m_roultte.transform.localEulerAngles.z > 0f)
			{
				// For example, a wheel angle of 100 gives 5 whole slots and a remainder of 10;
				// since that is over 9, the list is set to -8, the same angle as 100 modulo 18. A
				// remainder of exactly 9 leaves the list unchanged.
				var beishu = (int) (m_roultte.transform.localEulerAngles.z/18.0f);
				var yushu = m_roultte.transform.localEulerAngles.z - beishu*18;
				if (yushu > 9)
				{
                    m_itemList.transform.localEulerAngles = new Vector3(0, 0, yushu - 18);
				}
				else if (yushu < 9)
				{
                    m_itemList.transform.localEulerAngles = new Vector3(0, 0, yushu);
				}
			}
		}

		private void Clear(){

            // Stops every looping source this page started and puts the needle back at zero world
            // rotation before the page is used again.
            SoundPlayer.StopOnlyOne();
            if (m_bgMusic != null)
            {
                m_bgMusic.Stop();
            }

            if (m_runAudioSource != null)
            {
                m_runAudioSource.Stop();
                m_runAudioSource = null;
            }

            if (m_scoreAudioSource != null)
            {
                m_scoreAudioSource.Stop();
                m_scoreAudioSource = null;
            }

            if (m_needle != null)
            {
				if (m_needle.transform != null){
					m_needle.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
				}
            }
		}
    }

}
