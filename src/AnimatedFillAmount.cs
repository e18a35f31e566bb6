using UnityEngine;

/// <summary>
/// Use this script to controll the fillAmount on UISprites with fillamonut. Script will also work in edit mode for easy setup.
/// </summary>
[ExecuteInEditMode]
public class AnimatedFillAmount : MonoBehaviour
{
	// Reference to the finished UISprite parent gameObject   
	private UISprite[] mSprites;

	// Control the fillamount in inspector. 
	[Range(0.0f, 1.0f)]
	public float fillAmount = 1f;

	/// <summary>
	/// Collects the child sprites once on enable; sprites added later are not updated until the
	/// next enable.
	/// </summary>
	void OnEnable()
	{
		// Get an reference to the UISprites connected to the parent gameObject
		mSprites = GetComponentsInChildren<UISprite>();
		// Call lateUpdate to get a instant update
		LateUpdate();
	}

	/// <summary>
	/// Applies the value every frame and also in edit mode, so changes in the inspector show at
	/// once.
	/// </summary>
	void LateUpdate()
	{
		if (mSprites != null)
		{
			for (int i = 0; i < mSprites.Length; i++)
				mSprites[i].fillAmount = fillAmount;
		}
	}
}
