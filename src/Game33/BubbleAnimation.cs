/*
 * Sequences a bubble effect: a show particle, then a looping keep animation with its widget made
 * visible, then a hide particle. Update counts calls, not seconds: the frame counter advances
 * every limittime (2) calls. When it passes m_nEnd, onFinished chains show into keep. initial must
 * run first to reset the counter and stop all three effects.
 */
using UnityEngine;

namespace Game33
{
	public class BubbleAnimation : MonoBehaviour {

		public enum ePlayStyle
		{
			eOnce  = 0,					//只播一次
		};

		public enum eAnimationType 
		{
			eShow   = 0,
			eKeep   = 1,
			eHide   = 2,
		};

		public eAnimationType  m_AniType;			//动畫類型
		public ePlayStyle      m_PlayStyle;			//动画方式

		public ParticleSystem m_psBubbleShow;
		public ParticleSystem m_psBubbleHide;
		public Animation      m_aniBubbleKeep;
		public UIWidget		  m_widBubbleKeep;

		/// <summary>
		/// These count Update calls; m_nTime is a float but only ever steps by 1.
		/// </summary>
		bool m_bPlay;
		int m_nNowFrame;
		int m_nStart = 1;
		int m_nEnd = 8;
		float m_nTime;
		int limittime = 2;

		// Use this for initialization
		public void initial()
		{
			m_nNowFrame = m_nStart;
			m_widBubbleKeep.alpha = 0;
			m_psBubbleShow.Stop();
			m_psBubbleHide.Stop();
			m_aniBubbleKeep.Stop();
		}
	
		// Update is called once per frame
		void Update () 
		{
			if(m_bPlay)
			{
				m_nTime++;
				if(m_nTime >= limittime)
				{
					// Example for show: frame runs 1 to 16 in steps every 2 calls, so it ends
					// after 30 Update calls.
					switch(m_PlayStyle)
					{
					case ePlayStyle.eOnce:
						m_nNowFrame++;
						m_nTime=0;
						if(m_nNowFrame > m_nEnd)
						{
							m_nNowFrame = m_nStart;
							m_bPlay = false;
							onFinished();						
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Show sets the end to 15 and hide to 6. Keep leaves m_nEnd as it was, so after show it
		/// also runs 15 steps. Its own Animation keeps looping after the counter finishes.
		/// </summary>
		public void playAnimation(eAnimationType type)
		{
			m_bPlay = true;
			m_AniType = type;
            switch (type) {
            case eAnimationType.eShow:
                m_psBubbleShow.Play();
                m_nEnd = 15;
                break;

                    case eAnimationType.eKeep: {
                        m_widBubbleKeep.alpha = 1;
                        m_psBubbleShow.Stop();
                        m_aniBubbleKeep.Play();
                    } break;

                    case eAnimationType.eHide: {
                        m_widBubbleKeep.alpha = 0;
                        m_aniBubbleKeep.Stop();
				        m_psBubbleHide.Play(); 
				        m_nEnd = 6;
                    }break;
			}
			m_nNowFrame = m_nStart;
		}

        public void show() {
            playAnimation(eAnimationType.eShow);
        }

        public void hide() {
            playAnimation(eAnimationType.eHide);
        }

		/// <summary>
		/// Keep's end does nothing and hide's end stops its particle. Only show chains to another
		/// stage.
		/// </summary>
		void onFinished()
		{
			switch(m_AniType)
			{
			case eAnimationType.eShow:
				playAnimation(eAnimationType.eKeep);
				break;
			case eAnimationType.eKeep:
				break;
			case eAnimationType.eHide:
				m_psBubbleHide.Stop();
				break;
			}
		}
	}
}
