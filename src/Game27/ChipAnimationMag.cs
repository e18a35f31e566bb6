/*
 * Keeps a reusable pool of chip-flight objects. init creates 20 instances under this transform.
 * showAndFly takes one from the queue, or makes a new one when the queue is empty, and starts its
 * flight. recovery puts an object back in the queue so a later showAndFly can reuse it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
namespace Game27
{
	public class ChipAnimationMag : MonoBehaviour 
	{
		public BetArea m_Mother;
		public GameObject m_prefabChipAni;
		/// <summary>
		/// An object is out of this queue while it is flying. One created in showAndFly joins the
		/// pool only when it is passed to recovery, so the pool grows only as far as peak demand
		/// requires.
		/// </summary>
		private Queue<GameObject> m_pool = new Queue<GameObject>();
		public delegate void voidFlyFinished(int index , int selectChipValue);
		public void init(BetArea mother)
		{
			m_Mother = mother;
			GameObject obj;
			for(int i = 0; i < 20; i++)
			{
				obj = GameObject.Instantiate(m_prefabChipAni);
				m_pool.Enqueue(obj);
				obj.transform.parent = this.transform;
				obj.transform.localScale = new Vector3(((float)1),((float)1),((float)1));
				obj.GetComponent<ChipAnimation>().init(this);
			}
		}
		public void showAndFly(int betAreaIndex,int chipValue,Vector3 init,Vector3 target,bool flyToWin,voidFlyFinished flyFinished = null)
		{
			GameObject obj = null;
			ChipAnimation ani = null;
			if(m_pool.Count > 0)
			{
				obj = m_pool.Dequeue();
				ani = obj.GetComponent<ChipAnimation>();
			}
			else
			{
				obj = GameObject.Instantiate(m_prefabChipAni);
				obj.transform.parent = this.transform;
				obj.transform.localScale = new Vector3(((float)1),((float)1),((float)1));
				ani = obj.GetComponent<ChipAnimation>();
				ani.init(this);
			}
			ani.playFly(betAreaIndex,chipValue,init,target,flyToWin,flyFinished);
		}
		public void recovery(GameObject go)
		{
			m_pool.Enqueue(go);
		}
	}
}
