/*
 * Pools the bet-chip pulse animations for MyBetArea. init creates five of them at 0.8 scale.
 * showAndPlay reuses a queued chip or makes a new one. Chips come back through recovery once their
 * pulse finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
namespace Game27
{
	public class ChipBetAniMag : MonoBehaviour 
	{
		public MyBetArea m_Mother;
		public GameObject m_prefabChipBetAni;
		private Queue<GameObject> m_pool = new Queue<GameObject>();
		/// <summary>
		/// Holds every instance ever created, whether pooled or playing, so stopAll can reach chips
		/// that are currently out of the queue.
		/// </summary>
		public List<ChipBetAni> m_listChipBetAni = new List<ChipBetAni>();
		public delegate void voidFinished(int index);
		public void init(MyBetArea mother)
		{
			m_Mother = mother;
			GameObject obj;
			ChipBetAni ani;
			for(int i = 0; i < 5; i++)
			{
				obj = GameObject.Instantiate(m_prefabChipBetAni);
				m_pool.Enqueue(obj);
				obj.transform.parent = this.transform;
				obj.transform.localPosition = new Vector2(((float)0),((float)0));
				// Assigning a Vector2 to localScale sets the z scale to 0.
				obj.transform.localScale = new Vector2(((float)0.8f),((float)0.8f));
				ani = obj.GetComponent<ChipBetAni>();
				ani.init(this);
				m_listChipBetAni.Add(ani);
			}
		}
		public void showAndPlay(int betAreaIndex,int chipValue,Vector3 target,voidFinished finished = null)
		{
			GameObject obj = null;
			ChipBetAni ani = null;
			if(m_pool.Count > 0)
			{
				obj = m_pool.Dequeue();
				ani = obj.GetComponent<ChipBetAni>();
			}
			else
			{
				obj = GameObject.Instantiate(m_prefabChipBetAni);
				obj.transform.parent = this.transform;
				obj.transform.localPosition = new Vector2(((float)0),((float)0));
				obj.transform.localScale = new Vector2(((float)0.8f),((float)0.8f));
				ani = obj.GetComponent<ChipBetAni>();
				ani.init(this);
				m_listChipBetAni.Add(ani);
			}
			ani.play(betAreaIndex,chipValue,target,finished);
		}
		public void recovery(GameObject go)
		{
			m_pool.Enqueue(go);
		}
		public void stopAll()
		{
			// Each finished call acts only on chips that are still playing, so idle chips already
			// in the pool are not enqueued twice.
			for(int i = 0; i < m_listChipBetAni.Count; i++)
			{
				m_listChipBetAni[i].finished();
			}
		}
	}
}
