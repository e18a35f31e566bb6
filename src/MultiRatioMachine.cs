/*
 * Builds one toggle per bet ratio and keeps the chosen ratio consistent with a server-side
 * reservation. Init creates the options disabled, and ParseReserveData runs after the base class
 * has read the seat fields; it enables the options and selects either the reserved ratio or a
 * default. Picking another ratio while a reservation exists is vetoed by the toggle validator and
 * sent to a confirmation box. Cancel restores the options; accept sends a discard request, and the
 * next empty reserve data selects the remembered ratio.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;

public class MultiRatioMachine : UISingleMachine
{
	[SerializeField]
	private UIAlignItem OptionContainer;
	[SerializeField]
	private GameObject OptionPrefab;
	[SerializeField]
	private UIButton NextButton;
	[SerializeField]
	private UIButton PreviousButton;

	/// <summary>
	/// Maps each ratio value to its option object, so a ratio repeated in the info file makes
	/// CreateOption's Add throw.
	/// </summary>
	private Dictionary<int, GameObject> mRatioOptions;
	/// <summary>
	/// Ratio held by the reservation; 0 means none, and any positive value makes the validator veto
	/// new selections.
	/// </summary>
	private int mReservedRatio;
	private int mSelectedRatio;
	/// <summary>
	/// Ratio requested while a reservation blocked it, applied once reserve data arrives empty; 0
	/// means no pending request.
	/// </summary>
	private int mReselectedRatio;


	void OnDestroy ()
	{
		UIMsgBox.ClearEvent (OnAcceptDiscard);
		UIMsgBox.ClearEvent (OnCancelDiscard);
	}

	public override void Init (byte gameID, Lobby.GameEntry.Type gameType, UIAtlas atlas, bool isSilverGame)
	{
		base.Init (gameID, gameType, atlas, isSilverGame);

		mReservedRatio = 0;
		mSelectedRatio = 0;
		mReselectedRatio = 0;

		mRatioOptions = new Dictionary<int, GameObject> ();
		List<int> ratioOption = CMachineInfoFileMgr.instance.GetBetRation (gameID);
		int rationNumber = ratioOption.Count;
		// With no configured ratios a single 1:1 option is shown, so the dictionary is never empty
		// after Init.
		if (rationNumber == 0) {
			GameObject option = CreateOption (1);
			OptionContainer.AddChild (option.transform);
			EnableOption (option, false);
		} else {
            for (int i = 0; i < rationNumber; ++i)
            {
                GameObject option = CreateOption(ratioOption[i]);
                OptionContainer.AddChild(option.transform);
                EnableOption(option, false);
            }
		}

		// hide arrow buttons if there are no more options
		bool canMove = OptionContainer.CanMove ();
		// The arrow buttons only get handlers when the container reports it can scroll; otherwise
		// they are made invisible.
		if (canMove) {
			NextButton.tweenTarget.GetComponent<UIWidget> ().alpha = 1;
			PreviousButton.tweenTarget.GetComponent<UIWidget> ().alpha = 1;
			EventDelegate.Add (NextButton.onClick, OptionContainer.MoveNext);
			EventDelegate.Add (PreviousButton.onClick, OptionContainer.MovePrev);
		} else {
			NextButton.tweenTarget.GetComponent<UIWidget> ().alpha = 0;
			PreviousButton.tweenTarget.GetComponent<UIWidget> ().alpha = 0;
		}
	}

	GameObject CreateOption (int ratio)
	{
		GameObject option = GameObject.Instantiate (OptionPrefab);
		UIToggle toggle = option.GetComponent<UIToggle> ();
		UILabel label = option.GetComponentInChildren<UILabel> ();
		label.text = "1:" + ratio;
		// The lambda captures this option's ratio (ratio 5 shows "1:5"), so the validator knows
		// which ratio is being toggled; returning false cancels the toggle change.
		toggle.validator += (x) => {
			return OnSelectedRatio (ratio, x);
		};
		mRatioOptions.Add (ratio, option);
		return option;
	}

	void EnableOption (GameObject option, bool enabled)
	{
		UILabel label = option.GetComponentInChildren<UILabel> ();
		UIButton button = option.GetComponent<UIButton> ();
		label.color = enabled ? Color.white : Color.gray;
		button.isEnabled = enabled;
	}

	bool OnSelectedRatio (int ration, bool selected)
	{
		// Deselection always passes. Selection passes only with no reservation: with 10 reserved
		// and 5 tapped, the options and Enter are disabled, 5 is remembered, the box opens and the
		// toggle stays on 10.
		if (selected) {
			if (mReservedRatio > 0) {
				foreach (var item in mRatioOptions) {
					EnableOption (item.Value, false);
				}
				m_btnEnter.isEnabled = false;
				mReselectedRatio = ration;
				string str = "必須放棄此保留機台，才可更換比值項目。一旦放棄機台後，將無法回復原保留機台。";
				UIMsgBox.Show (str, OnAcceptDiscard, OnCancelDiscard, MsgBoxType.MsgBoxType_OkCancel);
				return false;
			} else {
				mSelectedRatio = ration;
			}
		}
		return true;
	}

	void OnAcceptDiscard (GameObject go)
	{
		GameNetworkMgr.Current.DiscardReserved (new byte[] { 13 });
	}

	void OnCancelDiscard (GameObject go)
	{
		foreach (var item in mRatioOptions) {
			EnableOption (item.Value, true);
		}
		m_btnEnter.isEnabled = true;
		mReselectedRatio = 0;
	}

	void DiscardReserved ()
	{
		GameNetworkMgr.Current.DiscardReserved (new byte[] { 13 });
	}

	public override void ParseReserveData (ByteArray Data)
	{
		base.ParseReserveData (Data);

		foreach (var item in mRatioOptions) { // set all option enabled first
			EnableOption (item.Value, true);
		}

		if (Data.available > 0) { // server data exist
			int reservedRation = Data.readInt (2);
			// The toggle is switched on before mReservedRatio is set, so the validator still sees
			// 0 and records the ratio as selected instead of vetoing it.
			if (mRatioOptions.ContainsKey (reservedRation) && mReservedRatio == 0) {
				GameObject radio = mRatioOptions [reservedRation];
				radio.GetComponent<UIToggle> ().Set (true, true);
				mReservedRatio = reservedRation;
			}
		} else { // server data not found

			// The value is copied before clearing, because the Set call below re-enters the
			// validator, which must see mReservedRatio as 0 to accept it.
			int tmpReselecteRatio = mReselectedRatio;
			mReservedRatio = 0; // just reset all status
			mReselectedRatio = 0;

			if (tmpReselecteRatio > 0) {
				mRatioOptions [tmpReselecteRatio].GetComponent<UIToggle> ().Set (true, true);
			} else {
				SelectDefaultRatio ();
			}
		}
		foreach (var item in mRatioOptions) {
			if (item.Value.GetComponent<UIToggle> ().value) {
				OptionContainer.TryDisplayItem (item.Value.transform);
			}
		}
	}

	void SelectDefaultRatio ()
	{
		bool chooseOne = true;
		foreach (var item in mRatioOptions) {
			// Only the first entry the dictionary enumerates is switched on; the loop breaks on
			// the next one.
			if (chooseOne) {
				item.Value.GetComponent<UIToggle> ().Set (true, true);
			} else {
				break;
			}
			chooseOne = false;
		}
	}

	public int GetSelectedRatio ()
	{
		return mSelectedRatio;
	}

	public void OnClickEnterMulti ()
	{
		mSelectedRatio = 0;
		mReservedRatio = 0;
		mReselectedRatio = 0;
	}
}
