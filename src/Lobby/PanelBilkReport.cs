/*
 * Runs a report form in which the player picks a target name, a past date and time and free text,
 * then sends them to the server as one message. Open stores a default name and a success callback
 * in static fields and asks BundleLoader to build the panel, which onLoaded attaches under the
 * lobby's cardAnimPanel. Start fills the year and month lists with current values, and fills the
 * target list from friends and m_nameChated. The change handlers keep the last valid day, hour and
 * minute in curDay, curHour and curMinute. onClickSend validates every field and asks for
 * confirmation before onClickBilk sends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Public;
using Utility;

namespace Lobby
{
	public class PanelBilkReport : MonoBehaviour
	{
		public delegate void OnBilkSendSuccessDelegate ();

		public UIPopupList popYear;
		public UIPopupList popMonth;
		public UIInput inputDay;
		public UIInput inputHour;
		public UIInput inputMinute;
		public UIPopupList popMinute;
		public UIPopupList popBilkType;
		public UIInput inputOther;

		public TextInputPopList popTargets;

		string curDay;
		string curHour;
		string curMinute;


		/// <summary>
		/// These are static so they carry from the static Open to the instance built later; onClose
		/// clears both.
		/// </summary>
		static PanelBilkReport.OnBilkSendSuccessDelegate onBilkSendSuccess;
		static string m_defaultName;
		/// <summary>
		/// Names listed in yellow after the friends; the list is static, so it persists across
		/// panel instances.
		/// </summary>
		public static List<string> m_nameChated = new List<string> ();


		// Use this for initialization
		void Start ()
		{
			if (popYear) {

				popYear.Clear ();
				// Only last year and this year are offered, and the current year is selected.
				popYear.AddItem ((DateTime.Now.Year - 1).ToString ());
				popYear.AddItem (DateTime.Now.Year.ToString ());
				popYear.value = DateTime.Now.Year.ToString ();
			}

			if (popMonth) {

				popMonth.Clear ();
				for (int i = 1; i <= 12; i++) {
					popMonth.AddItem (i.ToString ());
				}
				popMonth.value = DateTime.Now.Month.ToString ();
			}

			// day
			if (inputDay) {
				curDay = System.DateTime.Now.Day.ToString ();
				inputDay.value = curDay;
			}

			if (inputHour) {
				curHour = System.DateTime.Now.Hour.ToString ();
				inputHour.value = curHour;
			}
			if (inputMinute) {
				curMinute = System.DateTime.Now.Minute.ToString ();
				inputMinute.value = curMinute;
			}
			if (popMinute) {
				popMinute.value = System.DateTime.Now.Minute.ToString ();
			}

			initTargetList ();
		}

		void OnDestroy ()
		{
			UIMsgBox.ClearEvent (onClickBilk);
		}

		void initTargetList ()
		{
			if (popTargets == null) {
				return;
			}

			// If any piece of the lobby is missing, both name sources are skipped and the target
			// list stays empty instead of throwing.
			if (XMain.isDestroy) {
				return;
			}

			if (XMain.instance.lobby == null) {
				return;
			}

			if (XMain.instance.lobby.ChatRoom == null) {
				return;
			}

			PlayerDataCenter p = XMain.instance.lobby.ChatRoom.PlayerDataCenter;

			for (int i = 0, imax = p.PlayerCount; i < imax; i++) {
				Player player = p.GetPlayerAt (i);

				// Friends are added first, white when online and gray otherwise. Because addItem
				// returns the existing row for a repeated name, a friend who is also in
				// m_nameChated ends up yellow rather than duplicated.
				if (player.Relationship.Value.IsFriend ()) {
					string name = player.Name;

					bool isOnline = (player.Status.Value == PlayerStatus.Online);

					GameObject item = popTargets.addItem (name);

					if (item == null) {
						continue;
					}

					UILabel label = item.GetComponent<UILabel> ();

					if (label == null) {
						continue;
					}

					label.color = (isOnline ? Color.white : Color.gray);
				}
			}

			for (int i = 0; i < m_nameChated.Count; i++) {
				string name = m_nameChated [i];
				GameObject item = popTargets.addItem (name);
				if (item == null) {
					continue;
				}

				UILabel label = item.GetComponent<UILabel> ();

				if (label == null) {
					continue;
				}

				label.color = Color.yellow;
			}

			// With a default name, the target field is fixed to it: colliders on and under
			// popTargets are disabled, and a child named Sprite that carries a collider is hidden.
			if (!string.IsNullOrEmpty (m_defaultName)) {
				BoxCollider bc = popTargets.GetComponent<BoxCollider> ();
				if (bc != null) {
					bc.enabled = false;
				}
				BoxCollider[] bcs = popTargets.GetComponentsInChildren<BoxCollider> ();
				foreach (BoxCollider box in bcs) {
					if (box != null) {
						box.enabled = false;
						if (box.gameObject.name.Equals ("Sprite")) {
							box.gameObject.SetActive (false);
						}
					}
				}

				UIInput uiInput = popTargets.GetComponent<UIInput> ();
				if (uiInput != null) {
					uiInput.defaultText = m_defaultName;
					uiInput.value = m_defaultName;
				}
			}
		}


		/// <summary>
		/// Raises the year or month changed event.
		/// </summary>
		public void onYearOrMonthChanged ()
		{
			// Only an out-of-range day is changed, and it is reset to 1. For example, day 31
			// becomes 1 after switching to month 4, which has 30 days. Values that do not parse
			// leave everything as it is.
			int year = 0;
			if (!int.TryParse (popYear.value, out year)) {
				return;
			}

			int month = 0;
			if (!int.TryParse (popMonth.value, out month)) {
				return;
			}

			int day = 0;
			if (!int.TryParse (inputDay.value, out day)) {
				return;
			}

			int DaysInMonth = DateTime.DaysInMonth (year, month);

			if (day > 0 && day <= DaysInMonth) {
				// chagne dayCount

			} else {
				// reset day
				curDay = "1";
				inputDay.value = curDay;
			}
		}

		public void onDayChanged ()
		{
			int year = 0;
			if (!int.TryParse (popYear.value, out year)) {
				return;
			}

			int month = 0;
			if (!int.TryParse (popMonth.value, out month)) {
				return;
			}

			int day = 0;
			if (!int.TryParse (inputDay.value, out day)) {
				return;
			}

			int DaysInMonth = DateTime.DaysInMonth (year, month);

			// A valid day becomes the new fallback. An invalid one shows the allowed range and
			// restores curDay; for example, 30 in a leap-year February shows "1 ~ 29" and reverts.
			if (day > 0 && day <= DaysInMonth) {
				// chagne dayCount
				curDay = inputDay.value;
			} else {
				UIMsgBox.Show ("1 ~ " + DaysInMonth);

				// reset day
				inputDay.value = curDay;
			}
		}

		public void onHourChanged ()
		{
			// Text that does not parse, such as an empty field, is left as typed. The empty check
			// in onClickSend catches it later.
			int hour = 0;
			if (!int.TryParse (inputHour.value, out hour)) {
				return;
			}

			// Accepts 0 to 23, the range the DateTime constructor in onClickSend allows.
			if (hour >= 0 && hour <= 23) {
				curHour = inputHour.value;
			} else {
				UIMsgBox.Show ("0 ~ 23");

				inputHour.value = curHour;
			}
		}

		public void onMinuteChanged ()
		{
			int minute = 0;
			if (!int.TryParse (inputMinute.value, out minute)) {
				return;
			}

			if (minute >= 0 && minute <= 59) {
				// Zero forms such as "00" are normalized to "0" before being stored as the
				// fallback.
				if (minute == 0) {
					inputMinute.value = "0";
				}

				curMinute = inputMinute.value;
			} else {
				UIMsgBox.Show ("0 ~ 59");

				inputMinute.value = curMinute;
			}
		}


		/// <summary>
		/// Raises the close event.
		/// </summary>
		public void onClose ()
		{
			BundleLoader.Delete (gameObject);

			// Clearing the statics keeps the next Open from inheriting this report's default name
			// or callback.
			DestroyImmediate (gameObject);
			m_defaultName = null;
			onBilkSendSuccess = null;
		}

		public void onClickSend ()
		{
			UIInput input = popTargets.GetComponent<UIInput> ();
			if (input == null) {
				return;
			}

			if (string.IsNullOrEmpty (input.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21182));
				return;
			}

			if (!RentetiaUtility.isPlayerNameValid (input.value, false)) {
				return;
			}

			if (string.IsNullOrEmpty (popYear.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21183));
				return;
			}

			if (string.IsNullOrEmpty (popMonth.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21184));
				return;
			}

			if (string.IsNullOrEmpty (inputDay.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21185));
				return;
			}

			if (string.IsNullOrEmpty (inputHour.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21186));
				return;
			}

			if (string.IsNullOrEmpty (inputMinute.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21187));
				return;
			}

			if (string.IsNullOrEmpty (inputOther.value)) {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21188));
				return;
			}


			// Building the DateTime also checks the combination, so an impossible date such as
			// February 30, or non-numeric text, throws and lands in the catch. A time later than
			// now is refused, so only past moments can be reported.
			try {
				DateTime time = new DateTime (int.Parse (popYear.value), int.Parse (popMonth.value), int.Parse (inputDay.value), int.Parse (inputHour.value), int.Parse (inputMinute.value), 0);
				if (time > System.DateTime.Now) {
					UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21189));
					return;
				}

			} catch {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21190));
				return;
			}

			if (XMain.isDestroy) {
				return;
			}

			// Sending is deferred to onClickBilk, which is handed to this OK/Cancel box; OnDestroy
			// passes the same handler to UIMsgBox.ClearEvent.
			UIMsgBox.Show (RentetiaUtility.GetSystemMsg (21191), onClickBilk, null, MsgBoxType.MsgBoxType_OkCancel);
		}

		void onClickBilk (GameObject go)
		{
			UIInput input = popTargets.GetComponent<UIInput> ();
			if (input == null) {
				return;
			}

			// The date is formatted from the raw field text, not from the validated DateTime, so a
			// minute typed as "5" stays "5".
			string textCEO =
				string.Format (RentetiaUtility.GetSystemMsg (21192), popYear.value, popMonth.value, inputDay.value, inputHour.value, inputMinute.value);

			string text = string.Format(RentetiaUtility.GetSystemMsg (21193), ((char)26).ToString (), ((char)26).ToString (), input.value, textCEO, inputOther.value);


			// The payload is a two-byte header followed by the text in UTF-16 little-endian. On
			// success, the callback runs, the panel closes and a message naming the target is
			// shown. If send returns false, the panel stays open.
			if (XMain.instance.send (ByteUtility.Concat (new byte[][] {
				new byte[]{ 0, 29 },
				System.Text.Encoding.Unicode.GetBytes (text)

			}))) {
				if (onBilkSendSuccess != null) {
					onBilkSendSuccess.Invoke ();
				}
				onClose ();

				UIMsgBox.Show(string.Format( RentetiaUtility.GetSystemMsg (21194), input.value));
			}

		}

		public static void Open (string defaultName, OnBilkSendSuccessDelegate onSendSuccess = null)
		{
			if (XMain.isDestroy || XMain.instance.lobby == null) {
				return;
			}

			m_defaultName = defaultName;
			onBilkSendSuccess = onSendSuccess;

			string uiName = "PanelBilkReport";

			// The delegate is created once and then reused by later Open calls.
			if (bbr == null) {
				bbr = onLoaded;
			}

			bool isSuccess = BundleLoader.Create (uiName, bbr, true);
		}

		static Public.BundleLoader.OnComplete bbr;

		static void onLoaded (GameObject go)
		{
			if (go == null) {
				return;
			}

			// If the client or lobby went away while the panel was loading, the loaded object is
			// left unparented and inactive.
			if (XMain.isDestroy) {
				return;
			}

			if (XMain.instance.lobby == null) {
				return;
			}

			go.transform.parent = XMain.instance.lobby.cardAnimPanel.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3 (-640, 360, 0);
			go.gameObject.SetActive (true);
		}
	}
}
