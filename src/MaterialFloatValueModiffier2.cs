/*
 * Binds two float shader properties, each named in the inspector, to Property1 and Property2. Each
 * setter writes one value into the renderer's MaterialPropertyBlock, and Awake seeds both getters
 * from that block.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialFloatValueModiffier2 : MonoBehaviour {


	public string Property1Name;
	public string Property2Name;
	
	private Renderer		mRenderer;
	private MaterialPropertyBlock mPropBlock = null;
	private float mProperty1Value;
	private float mProperty2Value;
	
	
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
				// The block is re-read before each write so the other property and any outside
				// overrides survive.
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

	
	public void Awake()
	{
		mRenderer = GetComponent<Renderer>();
		mPropBlock = new MaterialPropertyBlock();
		if( mRenderer != null )
		{
			mRenderer.GetPropertyBlock(mPropBlock);
			
			// A property left unnamed is never read or written, and its getter stays 0.
			if(string.IsNullOrEmpty(Property1Name) == false)
			{
				mProperty1Value = mPropBlock.GetFloat(Property1Name);
			}
			
			if(string.IsNullOrEmpty(Property2Name) == false)
			{
				mProperty2Value = mPropBlock.GetFloat(Property2Name);
			}
		}
	}
}
