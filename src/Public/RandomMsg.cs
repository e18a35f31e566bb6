/*
 * Puts a randomly chosen message into a label each time the object is enabled, loading the message
 * list once and reusing it after that.
 */
using UnityEngine;

namespace Public {
	public class RandomMsg : MonoBehaviour {
		public int systemCode;
		public UILabel lblMsg;
		public TextAsset msgResource;
    public TextAsset msgResourceNoGift;
		string[] msgs = null;

    void OnEnable () {
			if (lblMsg == null) {
				return;
			}

      if (msgs == null || msgs.Length == 0) {
				if (msgResource == null) {
          // Without a resource, the system message for systemCode is split on ';', so "a;b;c"
          // gives three choices.
          msgs = Utility.RentetiaUtility.GetSystemMsg(systemCode).Split(';');
        } else {
          LoadMsgResource();
        }
      }
      if (msgs == null || msgs.Length == 0) {
        return;
      }
      int iPos = UnityEngine.Random.Range(0, msgs.Length);
      lblMsg.text = msgs[iPos];
			// A blank pick triggers another draw.
			if (string.IsNullOrEmpty (lblMsg.text.Trim ())) {
				OnEnable ();
			}
    }

		void LoadMsgResource() {
			if (msgResource == null)
				return;

			string tempTxt = msgResource.text;

			if (string.IsNullOrEmpty (tempTxt))
				return;

			// Because "\r\n" is listed first, Windows line endings split once instead of leaving
			// empty entries.
			msgs = tempTxt.Split(new string[]{"\r\n", "\r", "\n"}, System.StringSplitOptions.None);
      for(int i = 0; i < msgs.Length; i++) {
        string []split = msgs[i].Split('\t');
        if(split.Length >= 2) {
          // Tab-separated lines keep only their second column; lines without a tab are kept whole.
          msgs[i] = split[1];
        }
      }

		}

  }
}
