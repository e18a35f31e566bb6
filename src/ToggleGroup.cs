/*
 * Makes a list of UIToggles mutually exclusive by its own logic instead of NGUI's grouping, which
 * it turns off by setting group to 0. It raises OnSelected with the chosen toggle's GameObject. A
 * user click goes through OnToggleChanged, which turns the other toggles off with notification.
 * Select does the same in code without firing their change events and can skip OnSelected. The
 * chosen toggle is disabled so it cannot be clicked off, and the rest are enabled again.
 */
using UnityEngine;
using System.Collections.Generic;


public class ToggleGroup : MonoBehaviour
{
	[SerializeField] private List<UIToggle> list;

	public delegate void OnSelectedEventHandler(object sender, GameObject selcted);
	public event OnSelectedEventHandler OnSelected;

	private void Awake()
	{
		for(int i = 0, max = list.Count; i < max; ++i)
		{
			UIToggle toggle = list[i];
			toggle.group = 0;

			// The lambda captures the loop-local toggle, so each handler reports its own toggle.
			EventDelegate.Add(toggle.onChange, delegate
			{
				OnToggleChanged(toggle);
			});
		}
	}

	public void AddRange(UIToggle[] toggleArray)
	{
		for(int i = 0; i < toggleArray.Length; ++i)
		{
			var toggle = toggleArray[i];

			EventDelegate.Add(toggle.onChange, delegate
			{
				OnToggleChanged(toggle);
			});

			toggle.group = 0;
			toggle.Set(false, false);
			list.Add(toggle);
		}
	}

	public void Add(UIToggle toggle)
	{
		EventDelegate.Add(toggle.onChange, delegate
			{
				OnToggleChanged(toggle);
			});

		toggle.group = 0;
		toggle.Set(false, false);
		list.Add(toggle);
	}

	private void OnToggleChanged(UIToggle trigger)
	{
		// Only a toggle turning on drives the group; the off-changes caused by clearing the other
		// toggles return here.
		if(!trigger.value)
			return;

		for(int i = 0, max = list.Count; i < max; ++i)
		{
			UIToggle toggle = list[i];
			if(toggle == trigger)
			{
				toggle.enabled = false;
				continue;
			}

			// 讓本來開啟得取消選取
			toggle.Set(false, true);
			toggle.enabled = true;
		}

		if(OnSelected != null)
		{
			OnSelected(this, trigger.gameObject);
		}
	}

	public void Select(UIToggle target)
	{
		Select(target, true);
	}

	public void Select(UIToggle target, bool notify)
	{
		// 做互斥
		for(int i = 0, max = list.Count; i < max; ++i)
		{
			UIToggle toggle = list[i];
			if(toggle == target)
			{
				// Set with notify false changes the toggle's value without raising its onChange,
				// so OnToggleChanged does not run again.
				toggle.Set(true, false);
				toggle.enabled = false;
				continue;
			}

			// 讓本來開啟得取消選取
			toggle.Set(false, false);
			toggle.enabled = true;
		}

		if(notify && OnSelected != null)
		{
			OnSelected(this, target.gameObject);
		}
	}
}
