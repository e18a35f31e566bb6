/*
 * Binds three float shader properties, each named in the inspector, to Property1 through
 * Property3. A setter writes its value into the renderer's MaterialPropertyBlock only once Awake
 * has found a renderer and the matching name is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialFloatValueModiffier3 : MonoBehaviour {


	public string Property1Name;
	public string Property2Name;
	public string Property3Name;

	private Renderer		mRenderer;
	private MaterialPropertyBlock mPropBlock = null;
	private float mProperty1Value;
	private float mProperty2Value;
	private float mProperty3Value;

	
	public float Property1
	{
		get
		{
			return mProperty1Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(Property1Name) == false)
			{
				mProperty1Value = value;
				// Re-reading the block keeps the other two properties and outside overrides when
				// this one is written.
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(Property1Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}
	
	public float Property2
	{
		get
		{
			return mProperty2Value;
		}
		set
		{
			if (mRenderer != null && string.IsNullOrEmpty(Property2Name) == false)
			{
				mProperty2Value = value;
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(Property2Name, value);
				mRenderer.SetPropertyBlock(mPropBlock);
			}
		}
	}

	public float Property3
	{
		get
		{
			return mProperty3Value;
		}
		set
		{
			// Setting Property3 with an empty Property3Name changes neither the block nor the
			// getter.
			if (mRenderer != null && string.IsNullOrEmpty(Property3Name) == false)
			{
				mProperty3Value = value;
				mRenderer.GetPropertyBlock(mPropBlock);
				mPropBlock.SetFloat(Property3Name, value);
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
			// One read fills the block that all three named properties are seeded from; unnamed
			// ones keep 0 and their setters do nothing.
			mRenderer.GetPropertyBlock(mPropBlock);
			
			if(string.IsNullOrEmpty(Property1Name) == false)
			{
				mProperty1Value = mPropBlock.GetFloat(Property1Name);
			}
			
			if(string.IsNullOrEmpty(Property2Name) == false)
			{
				mProperty2Value = mPropBlock.GetFloat(Property2Name);
			}
			
			if(string.IsNullOrEmpty(Property3Name) == false)
			{
				mProperty3Value = mPropBlock.GetFloat(Property3Name);
			}
		}
	}
}
