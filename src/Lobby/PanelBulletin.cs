/*
 * Fills two grids with bulletin headlines scraped from two pages under the BulletinURL preference.
 * loadBulletin fetches the system page and adds up to maxBulletin rows to systemGrid. It then runs
 * loadBulletin_EventText to fill promotionGrid from the event page, and lays out both grids. Each
 * row's BulletinPromotionClick receives a list-page url to open on click. Once a load finishes,
 * isBulletinLoaded makes later LoadBulletin calls return at once.
 */
using UnityEngine;
using System.Collections;

namespace Lobby {
	public class PanelBulletin : MonoBehaviour {
		public UIBetterGrid promotionGrid;
		public GameObject promotionPrefab;
		public UIBetterGrid systemGrid;
		public GameObject systemPrefab;
		
		int maxBulletin = 6;
		
		bool isBulletinLoaded = false;
		
		public void LoadBulletin () {
			StartCoroutine (loadBulletin ());
		}
	
		IEnumerator loadBulletin () {
			if(isBulletinLoaded)
				yield break;

			XMain.instance.ShowLoading();

			string sys_bulletin = PlayerPrefs.GetString("BulletinURL", "https://bulletin.example/") + "Bulletin_System.aspx";
			string linkPrefix = "a href=\"Bulletin_read.aspx?NNo=";
			string urlSys = PlayerPrefs.GetString("BulletinURL", "https://bulletin.example/") + "mobileHD/Bulletin.aspx";
			WWW www = new WWW(sys_bulletin);
			yield return www;
			// A failed fetch removes the loading indicator, shows an error message and leaves
			// isBulletinLoaded false, so a later LoadBulletin tries again.
			if(!string.IsNullOrEmpty(www.error)){
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg( 12053));
				www.Dispose();
				www = null;
				yield break;
			}

			// Splitting on the link prefix puts the page text before the first link at index 0,
			// which is why the loop starts at 1.
			string[] subStrs = www.text.Split(new string[] {linkPrefix}, System.StringSplitOptions.None);
			if (subStrs.Length < 2) {
				// No system notices; the event list still loads below.
				subStrs = new string[0];
			}
			
			int realCount = 0;
			
			for (int i = 1; i < subStrs.Length; i++) {	
				string[] subStrs2 = subStrs[i].Split('"');
				// Fragments without a quote are skipped without counting; once maxBulletin (6)
				// rows exist, the rest are ignored.
				if(subStrs2.Length >= 2 && realCount < maxBulletin) {
					GameObject newGo = UnityEngine.Object.Instantiate(systemPrefab) as GameObject;
					newGo.transform.parent = systemGrid.transform;
					newGo.transform.localPosition = new Vector3(0, 0, 0);
					newGo.transform.localScale = new Vector3(1, 1, 1);	
					UILabel label = newGo.GetComponentInChildren<UILabel>();


					// For a fragment like 12">Title</a>..., splitting on quotes gives
					// ">Title</a>..." at index 1. Cutting at </a> leaves ">Title", and
					// Substring(1) drops the ">" to give "Title".
					label.text = subStrs2[1].Split(new string[] {"</a>"}, System.StringSplitOptions.None)[0].Substring(1);
					BulletinPromotionClick btn = newGo.GetComponent<BulletinPromotionClick>();
					btn.url = urlSys;		
					realCount++;		
				}	
			}
			
			systemGrid.SortBasedOnScrollMovement();
			systemGrid.WrapContent();
			
			www.Dispose();
			www = null;
			// If the nested routine stops after its error box, this routine still resumes, lays
			// out promotionGrid, sets isBulletinLoaded and removes the loading indicator again.
			yield return StartCoroutine(loadBulletin_EventText());

			promotionGrid.itemSize = 126;
			promotionGrid.SortBasedOnScrollMovement();
			promotionGrid.WrapContent();	

			isBulletinLoaded = true;
			XMain.instance.DestroyLoading();

		}
		
		IEnumerator loadBulletin_EventText () {


			string read_bulletin = PlayerPrefs.GetString("BulletinURL", "https://bulletin.example/") + "Bulletin_Event.aspx";
			string linkPrefix = "a href=\"Bulletin_read.aspx?NNo=";

			string ui_bulletin = PlayerPrefs.GetString("BulletinURL", "https://bulletin.example/") + "mobileHD/Bulletin.aspx?Lto=2";
			WWW  www = new WWW(read_bulletin);
			yield return www;
			if(!string.IsNullOrEmpty(www.error)){
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg( 12053));
				www.Dispose();
				www = null;
				yield break;
			}

			string[] subStrs = www.text.Split(new string[] {linkPrefix}, System.StringSplitOptions.None);
			// Unlike the system page, an event page with no links is treated as an error.
			if (subStrs.Length < 2) {
				XMain.instance.DestroyLoading();
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg( 12053));
				www.Dispose();
				www = null;
				yield break;		
			}
			
			int realCount = 0;
			for (int i = 1; i < subStrs.Length; i++) {	
				string[] subStrs2 = subStrs[i].Split('"');
				if(subStrs2.Length >= 2 && realCount < maxBulletin) {
					GameObject newGo = UnityEngine.Object.Instantiate(systemPrefab) as GameObject;
					newGo.transform.parent = promotionGrid.transform;
					newGo.transform.localPosition = new Vector3(0, 0, 0);
					newGo.transform.localScale = new Vector3(1, 1, 1);		
					UILabel label = newGo.GetComponentInChildren<UILabel>();
					label.text = subStrs2[1].Split(new string[] {"</a>"}, System.StringSplitOptions.None)[0].Substring(1);
					// Event rows go under promotionGrid in green and open the event list url.
					label.color = Color.green;
					
					BulletinPromotionClick btn = newGo.GetComponent<BulletinPromotionClick>();
					btn.url = ui_bulletin;
					realCount++;		
				}	
			}			
		}
		
		/// <summary>
		/// Going back is handed to the launch bar's onClickBulletin, with a null argument.
		/// </summary>
		public void onClickBack () {
			XMain.instance.lobby.launchBar.onClickBulletin(null);
		}
	}
}
