/*
 * Keeps a pool of chip animation objects for a BetArea: five are made up front and more are
 * instantiated when the queue runs dry. It tracks the chips in flight so they can all be stopped
 * at once, and each chip returns itself through recovery.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game43
{
public class ChipAnimationMag : MonoBehaviour
{
	public delegate void voidFlyFinished(int index, int selectChipValue);

	public BetArea m_Mother;

	public GameObject m_prefabChipAni;

	private Queue<GameObject> m_pool = new Queue<GameObject>();

	private List<ChipAnimation> m_listAnims = new List<ChipAnimation>();

	public void init(BetArea mother)
	{
		this.m_Mother = mother;
		// Prewarms five chips under this transform, each initialised with this manager so it can
		// return itself.
		for (int i = 0; i < 5; i++)
		{
			GameObject gameObject = Object.Instantiate<GameObject>(this.m_prefabChipAni);
			this.m_pool.Enqueue(gameObject);
			gameObject.name = "chip" + i;
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.GetComponent<ChipAnimation>().init(this);
		}
	}

	public void showAndFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, voidFlyFinished flyFinished = null)
	{
		GameObject gameObject = null;
		ChipAnimation chipAnimation = null;
		if (this.m_pool.Count > 0)
		{
			gameObject = this.m_pool.Dequeue();
			chipAnimation = gameObject.GetComponent<ChipAnimation>();
		}
		else
		{
			gameObject = Object.Instantiate<GameObject>(this.m_prefabChipAni);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			chipAnimation = gameObject.GetComponent<ChipAnimation>();
			chipAnimation.init(this);
		}
		chipAnimation.playFly(betAreaIndex, chipValue, init, target, flyToWin, flyFinished);
		this.m_listAnims.Add(chipAnimation);
	}

	/// <summary>
	/// Called by a chip when its flight ends or is stopped; the chip goes back in the queue and
	/// leaves the active list.
	/// </summary>
	public void recovery(GameObject go)
	{
		this.m_pool.Enqueue(go);
		bool removed = this.m_listAnims.Remove(go.GetComponent<ChipAnimation>());
	}

	public void stopAll()
	{
		// Copies the list first, because each stop calls recovery, which removes the chip from
		// m_listAnims while the loop would still be walking it.
		ChipAnimation[] array = new ChipAnimation[this.m_listAnims.Count];
		this.m_listAnims.CopyTo(array);
		for (int i = 0; i < array.Length; i++)
		{
			array[i].stop();
		}
	}
}
}
