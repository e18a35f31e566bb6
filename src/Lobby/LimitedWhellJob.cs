/*
 * Turns a lobby packet into a queued wheel popup. The constructor reads a day, twenty name
 * indices, a prize kind and a message from fixed byte offsets. doJob asks BundleLoader for the
 * page. onLoaded parents the page under the lobby function panel and hands it the parsed values.
 * finishJob releases the page when the queue removes this job.
 */
using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Lobby
{
	public class LimitedWhellJob : LobbyPreJobBase
	{
		GameObject						obj = null;

		int			day;
		int			prizeKind;
		int			strLength;

		string		msg;

		List<int>			indexName = new List<int>();

		public LimitedWhellJob(ref byte[] Data)
		{
			day = A.NetUtil.ToInt(Data[2], Data[3], Data[4]);
			// The twenty two-byte indices fill bytes 5 through 44; for example, i = 19 reads bytes
			// 43 and 44. The prize kind therefore starts at byte 45.
			for ( int i = 0 ; i < 20 ; i++ )
				indexName.Add(A.NetUtil.ToInt(Data[5 + i * 2], Data[6 + i * 2]));
			prizeKind = A.NetUtil.ToInt(Data[45], Data[46]);
			strLength = A.NetUtil.ToInt(Data[47], Data[48]);

			// strLength counts bytes, not characters: UTF-16 uses two bytes per character, so a
			// value of 10 yields 5 characters.
			msg = System.Text.Encoding.Unicode.GetString(Data, 49, strLength);
		}

		public override void doJob() 
		{
			// If the bundle cannot be requested, the job removes itself at once so the queue can
			// move on.
			if (BundleLoader.Create("LimitedWheelPage", new BundleLoader.OnComplete(onLoaded), false, true) == false) {
				// Can't find file
				LobbyPreJobBase.delJob();
			}
		}
		
		public override void finishJob() {
			if (obj == null)
				return;
			
			BundleLoader.Delete(obj);
			GameObject.Destroy(obj);
			obj = null;	
		}

		private void onLoaded(GameObject go) {
			if (go == null)
			{
				LobbyPreJobBase.delJob();
				return;
			}

			// The lobby may be gone when the load finishes; the popup is then destroyed, obj
			// stays null and the job is removed.
			if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.functionPanel == null)
			{
				GameObject.Destroy(go);
				LobbyPreJobBase.delJob();
				return;
			}

			go.transform.parent 		= XMain.instance.lobby.functionPanel.transform;
			go.transform.localScale 	= Vector3.one;
			go.transform.localPosition 	= new Vector3(0f, 0f, 0f);
			go.SetActive(true);

			obj = go;
			obj.GetComponent<LimitedWheelPage>().RcvCardData(prizeKind, indexName, day, msg);
		}
	}
}
