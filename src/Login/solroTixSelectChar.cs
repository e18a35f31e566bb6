/*
 * Keeps an NGUI wrap-grid list of character rows. AddChar finds a row by its displayed name or
 * instantiates one from prefabChar, then fills in the row's child widgets. Rows are found by child
 * object names such as "02Name" and "04btnLogin", so the prefab must keep those names. A login
 * request is sent through XMain.instance.send either from a row's login button or from
 * loginByName; both store the chosen name in the static solroTixName and show a loading overlay.
 * fixPosition stacks the rows from the top, turns on dragging only at four or more rows, and
 * removes the overlay that OnEnable shows.
 */
using System;
using System.Text;
using UnityEngine;
using Facebook.Unity;
using AnimationOrTween;
using Utility;

namespace Login {
	public class solroTixSelectChar : MonoBehaviour {

		public GameObject prefabChar;
		public UIWrapContent grid;
		public UIScrollView scrollView;
		public UIButton btnCreate, btnMerge;

		/// <summary>
		/// Static, so the chosen name is shared across instances. OnClickLogin clears it at the
		/// start of every click, and loginByName overwrites it.
		/// </summary>
		public static String solroTixName = "";

		// Use this for initialization
		void Start () {
			if (this.scrollView != null) {
				this.scrollView.onDragStarted = new UIScrollView.OnDragNotification(this.OnDragStarted);
				this.scrollView.onStoppedMoving = new UIScrollView.OnDragNotification(this.OnStoppedMoving);
			}
		}

		/// <summary>
		/// The layout runs 0.1 seconds later. Cancelling first means repeated enables leave only
		/// one pending fixPosition call.
		/// </summary>
		void OnEnable() {
			grid.SortAlphabetically();
			CancelInvoke("fixPosition");
			Invoke("fixPosition", 0.1f);
			if(!XMain.isDestroy){
				XMain.instance.ShowLoading(null, 10, true);
			}
		}

		/// <summary>
		/// Destroy is deferred to the end of the frame, so rows cleared here can still be matched
		/// by getChar within the same frame.
		/// </summary>
		public void ClearCharacters() {
			for (int i = grid.transform.childCount - 1; i >= 0; i--) {
				Transform child = grid.transform.GetChild (i);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Create and merge stay disabled while the list is dragged; OnStoppedMoving turns them
		/// back on.
		/// </summary>
		public void OnDragStarted() {
			if( btnCreate != null )	btnCreate.isEnabled = false;
			if( btnMerge != null )	btnMerge.isEnabled = false;
		}
		
		public void OnStoppedMoving() {
			if( btnCreate != null )	btnCreate.isEnabled = true;
			if( btnMerge != null )	btnMerge.isEnabled = true;
		}

		/// <summary>
		/// Returns the first row whose "02Name" label text equals name exactly. If no row matches,
		/// it creates a new row.
		/// </summary>
		GameObject getChar(String name) {
			for (int i = 0; i < grid.transform.childCount; i++) {
				Transform child = grid.transform.GetChild (i);
				for(int j = 0; j < child.childCount; j++) {
					if(child.GetChild(j).name.Equals("02Name")) {
						if( child.GetChild(j).GetComponent<UILabel>().text.Equals(name) ) {
							return child.gameObject;
						}
					}
				}
			}

			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefabChar);
			go.transform.parent = grid.transform;
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			// The new row is already parented, so the third row is named "03". These zero-padded
			// names make SortAlphabetically follow creation order.
			go.name = grid.transform.childCount.ToString("00");

			
			for(int j = 0; j < go.transform.childCount; j++) {
				Transform child = go.transform.GetChild(j);
				if( child.name.Equals("04btnLogin") ) {
					UIEventListener.Get(child.gameObject).onClick = OnClickLogin;
					break;
				}
			}

			// With a single row, maxIndex is raised to 2 so the wrap range is not a single index.
			grid.minIndex = 1;
			grid.maxIndex = grid.transform.childCount;
			if (grid.maxIndex == 1) {
				grid.maxIndex = 2;
			}
			grid.SortAlphabetically();
			return go;
		}

		public void AddChar(int gender, bool isOnline, int level, String name) {
			GameObject target = getChar(name);
			for(int i = 0; i < target.transform.childCount; i++) {
				Transform child = target.transform.GetChild(i);
				
				// Gender 1 or 255 selects the girl sprite and 2 selects "fb"; any other value
				// selects the boy sprite. The sprite is then hidden either way.
				if( child.name.Equals("01Sex") ) {
					string SpriteName = "solrotix_boy";
					if(gender == 1 || gender == 255)
 						SpriteName = "solrotix_girl" ;
					else if(gender == 2)
						SpriteName = "fb";
					child.GetComponent<UISprite>().spriteName = SpriteName;
					child.gameObject.SetActive(false);
				} else if( child.name.Equals("02Name") ) {
					child.GetComponent<UILabel>().text = name;
				} else if( child.name.Equals("03Level") ) {
					child.GetComponent<UILabel>().text = "Lv." + level;
				} else if( child.name.Equals("04btnLogin") ) {
					// The login button shows only for offline characters, and "05Online" shows
					// only for online ones.
					child.gameObject.SetActive( !isOnline );
				} else if( child.name.Equals("05Online") ) {
					child.gameObject.SetActive( isOnline );
				}
			}

			fixPosition();
		}

		/// <summary>
		/// go is the login button. The name is read from its sibling "02Name" label, and if that
		/// label is missing or empty, nothing is sent.
		/// </summary>
		void OnClickLogin(GameObject go) {
			solroTixName = "";
			for(int i = 0; i < go.transform.parent.transform.childCount; i++) {
				Transform child = go.transform.parent.transform.GetChild(i);					
				if( child.name.Equals("02Name") ) {
					solroTixName = child.GetComponent<UILabel>().text;
				}
			}
			
			if( !string.IsNullOrEmpty( solroTixName) ) {
				// Encoding.Unicode is UTF-16 little-endian, so "Ab" gives 4 bytes, and that byte
				// count becomes the length field.
				byte[] utf8s = Encoding.Unicode.GetBytes( solroTixName );
				byte[] utf8lens = A.NetUtil.ToShortBytes(utf8s.Length);

				if (XMain.instance.send(A.NetUtil.Concat (new byte[]{0x00, 0xF0, 0x17},
				                                utf8lens,
				                                utf8s))) {
					//탭을 막자
					XMain.instance.ShowLoading(null, 30, true);
					// The tutorial's create-character flag stays set only if exactly one row
					// exists.
					if(Utility.TeachMgr.isCreateChar)
						Utility.TeachMgr.isCreateChar = grid.transform.childCount == 1;					
				}
			}			
		}

		/// <summary>
		/// Returns true only when a row with exactly this name exists and the send succeeds. A null
		/// grid, a missing row or a failed send returns false.
		/// </summary>
		public bool loginByName(string name) {
			if(grid == null) return false;
			int index = -1;
			for (int i = 0; i < grid.transform.childCount; i++) {
				Transform target = grid.transform.GetChild(i);
				
				if( target == null ) continue;
				
				for(int j = 0; j < target.childCount; j++) {
					Transform child = target.GetChild(j);
					
					if( child == null ) continue;
					
					if( child.name.Equals("02Name") ) {
						if( child.GetComponent<UILabel>().text.Equals(name) ) {
							index = i;
							break;
						}
					}
				}
				
				if(index != -1)
					break;
			}
			
			if(index == -1)
				return false;
			
			solroTixName = name;
			
			if( !string.IsNullOrEmpty( solroTixName) ) {
				// The UTF-16 payload is the version, "android-" and the name, joined by commas.
				string ver2 = MainService.solroTixPcVer + "," + "android-" + "," + solroTixName;
				
				byte[] category = new byte[]{0x00, 0xFE};
				byte[] ver1 = System.Text.Encoding.Unicode.GetBytes( ver2 );
				
				if (XMain.instance.send(A.NetUtil.Concat (category,
				                                ver1))) {
					//탭을 막자
					XMain.instance.ShowLoading(null, 30, true);
					return true;
				}
			}			
			
			return false;
		}
		
		/// <summary>
		/// With itemSize 100 and 3 rows, the rows sit at y 300, 200 and 100. The panel's clip
		/// offset becomes 300, and the panel moves to x 250, y −(300 + grid y).
		/// </summary>
		public void fixPosition() {
			if(!gameObject.activeSelf) return;
			// The row drag components and the scrollbar colliders are enabled only when there are
			// four or more rows.
			bool colliderEnabled = grid.transform.childCount >= 4;

			int count = grid.transform.childCount;
			// 부모 사이즈 조정
			if( count > 0 ) {
				float wellHeight = grid.transform.childCount * grid.itemSize;
				
				UIPanel parent = NGUITools.FindInParents<UIPanel>(grid.gameObject);
				parent.clipOffset = new Vector2(0, wellHeight);
				float call = -1.0f * (wellHeight + grid.transform.localPosition.y);
				parent.transform.localPosition = new Vector3(250, call, 0f);

				// 하위 객체 위치 조정
				for( int i = 0; i < grid.transform.childCount; i++ ) {
					Transform child = grid.transform.GetChild(i);

					child.localPosition = new Vector3(0f, count * grid.itemSize, 0f);
					
					// Each row must carry a UIDragScrollView.
					child.GetComponent<UIDragScrollView>().enabled = colliderEnabled;
						
					count--;
				}
				
				grid.WrapContent();
			}

			if (scrollView != null) {
				if (scrollView.verticalScrollBar != null) {
					BoxCollider[] comps = scrollView.verticalScrollBar.GetComponentsInChildren<BoxCollider>(true);
					for(int i = 0; i < comps.Length; i++) {
						comps[i].enabled = colliderEnabled;
					}
				}

				// When a scroll view exists, the loading overlay is removed after 0.1 seconds;
				// without one, it is removed immediately.
				this.CancelInvoke("enableScrollView");
				this.Invoke("enableScrollView", 0.1f);
			} else {
				if(!XMain.isDestroy){
					XMain.instance.DestroyLoading();
				}
			}

			// 캐릭터 생성 버튼  
			if(XMain.instance.login.has300point){
				btnCreate.GetComponent<UISprite>().width=365;
				btnCreate.GetComponentInChildren<UILabel>(true).text = RentetiaUtility.GetSystemMsg(12451);
			}
			else {
				btnCreate.GetComponent<UISprite>().width=260;
				btnCreate.GetComponentInChildren<UILabel>(true).text = RentetiaUtility.GetSystemMsg(12020);
			}
		}
		
		/// <summary>
		/// Invoked only by the delayed call in fixPosition, and it skips the removal once XMain is
		/// destroyed.
		/// </summary>
		void enableScrollView() {
			if(!XMain.isDestroy){
				XMain.instance.DestroyLoading();
			}
		}
	}
}
