/*
 * Binds one shader color, named in the inspector, to the Property setter, which writes it into the
 * renderer's MaterialPropertyBlock so the shared material is left unchanged; it runs in edit mode
 * too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialColorValueModiffier1 : MonoBehaviour {


	public string propertyName;

	private Renderer		mRenderer;
	private MaterialPropertyBlock mPropBlock = null;
	private Color mPropertyValue;
	
	
	public Color Property
	{
		get
		{
			return mPropertyValue;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(propertyName) == false)
			{
				mPropertyValue = value;
				// Reading the block first keeps other per-renderer overrides already on it.
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetColor(propertyName, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}
	
	public void Awake()
	{
		mRenderer = GetComponent<Renderer>();
		mPropBlock = new MaterialPropertyBlock();
		if( mRenderer != null && string.IsNullOrEmpty(propertyName) == false)
		{
			mRenderer.GetPropertyBlock(mPropBlock);
			mPropertyValue = mPropBlock.GetVector(propertyName);
		}		
	}
}
