using UnityEngine;

/// <summary>
/// 方便通过prefab查找数据
/// </summary>
public class SystemTxtObject : MonoBehaviour {
	/// <summary>
	/// Text asset kept on a prefab so its data can be found through the prefab.
	/// </summary>
	public TextAsset systemTXT;
}
