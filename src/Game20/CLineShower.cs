/*
 * Shows one numbered line sprite on a hidden holder.
 */
using UnityEngine;

namespace Game20 {
public class CLineShower : MonoBehaviour {
	
	private GameObject m_tmpLine;
	
	public void initLineShower(GameObject line) {
		// initLineShower clones the prefab under this object and hides the holder until setLine is
		// called.
		m_tmpLine = (GameObject) Instantiate(line);
		m_tmpLine.transform.parent = this.gameObject.transform;
		m_tmpLine.transform.localScale = new Vector3(1,1,1);
		m_tmpLine.transform.localPosition = new Vector3(0,0,0);
		
		UISprite sprite = m_tmpLine.GetComponentInChildren<UISprite>();
		sprite.depth = 5;
		sprite.spriteName = "1";
		this.gameObject.SetActive(false);
	}
	
	public void setLine(int lineCount, int locationx, int locationy) {
		this.gameObject.SetActive(true);
		UISprite sprite = m_tmpLine.GetComponentInChildren<UISprite>();
		// Sprite names start at 1, so lineCount 0 shows "1". The sprite is placed at the given
		// local position and resized to its image.
		sprite.spriteName = (lineCount+1)+string.Empty;
		sprite.transform.localPosition = new Vector3(locationx+0f,locationy+0f,0);
		sprite.MakePixelPerfect();
	}
	
}
}
