/*
 * Builds a ring of ten effect instances, each with a spark and an explosion child, and drives them
 * as a group: SetLevel resizes and moves them all, Explode shows every explosion, PlaySpark
 * reactivates one spark and Reset hides everything at level 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game40
{
    public class BonusEffect : MonoBehaviour
    {
		public GameObject m_EffectPrefab;

		List<Effect> m_EffectList = new List<Effect>();

		Vector3 m_Angles = new Vector3();
		int i, preIndex = -1;

		void Awake()
		{
			for (i = 0; i < 10; i++)
			{
				GameObject effect = Instantiate(m_EffectPrefab) as GameObject;
				effect.transform.parent = this.transform;
				effect.transform.localPosition = Vector3.zero;
				effect.transform.localScale = Vector3.one;

				// Steps of -36 degrees spread the ten copies evenly round a full circle, copy 9 at
				// -324.
				m_Angles.z = - 36 * i;
				effect.transform.localEulerAngles = m_Angles;

				m_EffectList.Add(new Effect(effect));
			}
		}

		public void Reset()
		{
			for (i = 0; i < m_EffectList.Count ; i++ )
			{
				m_EffectList[i].Reset();
			}

			preIndex = -1;
		}

		public void SetLevel(int level)
		{
			for(i = 0; i < m_EffectList.Count ; i++ )
			{
				m_EffectList[i].SetLevel(level);
			}				
		}

		public void PlaySpark(int SparkIndex)
		{
			// A repeat of the last index is ignored; an out-of-range index becomes 0 only after
			// that check, so PlaySpark(12) after PlaySpark(5) plays spark 0 and records 0.
			if (preIndex != SparkIndex)
			{
				if (SparkIndex < 0 || SparkIndex >= 10)
					SparkIndex = 0;

				m_EffectList[SparkIndex].PlaySpark();
				preIndex = SparkIndex;
			}
		}

		public void Explode()
		{
			for (i = 0; i < m_EffectList.Count ; i++ )
			{
				m_EffectList[i].PlayExplode();
			}	
		}

		public class Effect
		{
			Transform m_SparkTransform;
			Transform m_ExplodeTransform;

			GameObject m_Spark;
			GameObject m_Explode;

			Vector3 m_Pos = new Vector3();
			Vector3 m_Scale = new Vector3();

			public Effect(GameObject obj)
			{
				m_SparkTransform = obj.transform.Find("SparkItem");
				m_ExplodeTransform = obj.transform.Find("ExplodeItem");

				m_Spark = obj.transform.Find("SparkItem/spark").gameObject;
				m_Explode = obj.transform.Find("ExplodeItem/explode").gameObject;
			}

			public void Reset()
			{
				SetLevel(0);

				m_Spark.SetActive(false);
				m_Explode.SetActive(false);	
			}

			public void SetLevel(int level)
			{		
				m_Pos.x = -70;
				// Scale is 1.0, 0.8 and 0.6 for levels 0 to 2; only those three levels set a y,
				// and any other level leaves y as last written.
				m_Scale.x = 1.0f - (0.2f * level);
				m_Scale.y = 1.0f - (0.2f * level);
				m_Scale.z = 1.0f - (0.2f * level);

				if (level == 0)
					m_Pos.y = 230;
				else if (level == 1)
					m_Pos.y = 180;
				else if (level == 2)
					m_Pos.y = 110;

				m_SparkTransform.localPosition = m_Pos;
				m_SparkTransform.localScale = m_Scale;

				m_Pos.x = 0;

				if (level == 0)
					m_Pos.y = 200;
				else if (level == 1)
					m_Pos.y = 150;
				else if (level == 2)
					m_Pos.y = 90;

				m_ExplodeTransform.localPosition = m_Pos;
				m_ExplodeTransform.localScale = m_Scale;			
			}

			public void PlaySpark()
			{
				// Turning an active spark off first gives it a fresh activation on every call.
				if (m_Spark.activeSelf)
					m_Spark.SetActive(false);

				m_Spark.SetActive(true);
			}

			public void PlayExplode()
			{
				m_Explode.SetActive(true);
			}
		}

    }
}
