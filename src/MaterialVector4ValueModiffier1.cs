/*
 * Binds one Vector4 shader property, named in the inspector, to the Property setter, which writes
 * it into the renderer's MaterialPropertyBlock. Awake seeds the getter from the block when both a
 * renderer and a name exist.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialVector4ValueModiffier1 : MonoBehaviour {


	public string propertyName;

	private Renderer		mRenderer;
	private MaterialPropertyBlock mPropBlock = null;
	private Vector4 mPropertyValue;
	
	
	public Vector4 Property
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
				// Re-reading the block keeps other overrides on this renderer.
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetVector(propertyName, value);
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
