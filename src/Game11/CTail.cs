/*
 * A tail widget for one ball colour that can appear after a delay. init builds it from the
 * colour's prefab and hides it, play arms a countdown, and tick counts down until the tail shows.
 */
using UnityEngine;
namespace Game11
{
	public class CTail  : UIWidget
	{
		public UIWidget  m_tail;
		public int m_iColor;

		private  int m_iWaitTick;
		private  bool m_bPlay;

		public CTail()
		{
		}
        public void init( int iColor )
        {
            m_iColor=iColor;

            GameObject go = GameObject.Instantiate(Game.m_Res.m_BallTail[m_iColor]) as GameObject;
            m_tail = go.GetComponent<UIWidget>();
            m_tail.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            stop();



        }
		public void tick()
		{
			// Only a positive wait reaches show; isPlay is already true from the play call.
			if(m_iWaitTick>0)
			{
				m_iWaitTick--;
				if(m_iWaitTick<=0)
				{
					show();
				}
			}
		}
		public void play(int iTick)
		{
			m_iWaitTick=iTick;
			m_bPlay=true;
		}
		private  void show()
		{
			m_bPlay=true;
			m_tail.gameObject.SetActive(true);
		}
		public  void stop()
		{
			m_bPlay=false;
			m_iWaitTick=0;
			m_tail.gameObject.SetActive(false);
		}
		public  bool isPlay()
		{
			return m_bPlay;
		}
	}
}
