/*
 * Binds four float shader properties, named in the inspector, to property1 through property4,
 * writing each through the renderer's MaterialPropertyBlock instead of the shared material. Awake
 * finds the renderer, creates the block and seeds each named getter from it. Until then, or on an
 * object with no Renderer, every setter does nothing. It runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialFloatValueModiffier4 : MonoBehaviour {


	public string property1Name;
	public string property2Name;
	public string property3Name;
	public string property4Name;
	
	private Renderer		mRenderer;
	private MaterialPropertyBlock mPropBlock = null;
	private float mProperty1Value;
	private float mProperty2Value;
	private float mProperty3Value;
	private float mProperty4Value;

	
	public float property1
	{
		get
		{
			return mProperty1Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(property1Name) == false)
			{
				mProperty1Value = value;
				// Each setter reads the renderer's block before changing one entry, so values
				// written by the other three setters are kept.
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(property1Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}
	
	public float property2
	{
		get
		{
			return mProperty2Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(property2Name) == false)
			{
				mProperty2Value = value;
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(property2Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}

	public float property3
	{
		get
		{
			return mProperty3Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(property3Name) == false)
			{
				mProperty3Value = value;
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(property3Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}

	public float property4
	{
		get
		{
			return mProperty4Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(property4Name) == false)
			{
				mProperty4Value = value;
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(property4Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}

	public void Awake()
	{
		mRenderer = GetComponent<Renderer>();
		mPropBlock = new MaterialPropertyBlock();
		if( mRenderer != null )
		{
			// Names set after Awake are not read back; their getters stay at their last value
			// until the setter is used.
			mRenderer.GetPropertyBlock(mPropBlock);
			
			if(string.IsNullOrEmpty(property1Name) == false)
			{
				mProperty1Value = mPropBlock.GetFloat(property1Name);
			}
			
			if(string.IsNullOrEmpty(property2Name) == false)
			{
				mProperty2Value = mPropBlock.GetFloat(property2Name);
			}
			
			if(string.IsNullOrEmpty(property3Name) == false)
			{
				mProperty3Value = mPropBlock.GetFloat(property3Name);
			}

			// An unnamed property is skipped, so its getter keeps 0.
			if(string.IsNullOrEmpty(property4Name) == false)
			{
				mProperty4Value = mPropBlock.GetFloat(property4Name);
			}
		}
	}
}
