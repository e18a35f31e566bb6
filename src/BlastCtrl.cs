/*
 * Feeds a set of Inspector-tuned values into a widget's material each time that widget is drawn.
 * Start hooks onRender into the sibling UIWidget's render callback, and OnDestroy unhooks it, so
 * the values only reach rendering while both components exist. The properties only read and write
 * the serialized fields. A change reaches the material on the next render call, not when it is
 * set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BlastCtrl : MonoBehaviour {

	#region Shader Params Properties
	[SerializeField]
	private bool sw_Rect = false;

	[SerializeField]
	private bool sw_UseTexValue = false;

	/// <summary>
	/// Range limits only the Inspector slider; the property setters store any value without
	/// clamping.
	/// </summary>
	[SerializeField, Range(-1f,1f) ]
	private float  texStrength = 0;
	
	[SerializeField, Range ( 0, 4 ) ]
	private float colorStrength = 0;
	
	[SerializeField, Range ( -1, 1 ) ] 
	private float phase = 0;

	[SerializeField, Range ( -5, 5 ) ] 
	private float timespeed = 0;	

	[SerializeField, Range ( 0, 2 ) ] 
	private float thickness = 0;	

	[SerializeField, Range ( -5, 5 ) ] 
	private float twist = 0;

	[SerializeField]
	private Color colorA = Color.white;
	
	[SerializeField ]
	private Color colorB = Color.white;
	#endregion	
	
	#region Inspector华瀁⑼把计
	public bool Sw_Rect {
		get {
			return this.sw_Rect;
		}
		set {
			sw_Rect = value;
		}
	}
	
	
	public bool Sw_UseTexValue {
		get {
			return this.sw_UseTexValue;
		}
		set {
			sw_UseTexValue = value;
		}
	}
	
	public float _TexStrength{
		get {
			return this.texStrength;
		}
		set {
			texStrength = value ;
		}
	}
	
	public Color ColorA {
		get {
			return this.colorA;
		}
		set {
			colorA = value;
		}
	}
	
	public Color ColorB {
		get {
			return this.colorB;
		}
		set {
			colorB = value;
		}
	}
	
	public float _ColorStrength {
		get {
			return this.colorStrength;
		}
		set {
			colorStrength = value;
		}
	}
	
	public float Phase {
		get {
			return this.phase;
		}
		set {
			phase = value;
		}
	}
	
	public float _Timespeed {
		get {
			return this.timespeed;
		}
		set {
			timespeed = value;
		}
	}

	public float _Thickness {
		get {
			return this.thickness;
		}
		set {
			thickness = value;
		}
	}

	public float Twist {
		get {
			return this.twist;
		}
		set {
			twist = value;
		}
	}
	#endregion
	

	// Use this for initialization
	void Start ()
	{
		UIWidget wd = this.GetComponent<UIWidget>();
		if( wd != null )
		{
			// Plain assignment replaces any callback the widget already held instead of adding to
			// it.
			wd.onRender = new UIDrawCall.OnRenderCallback( onRender );
		}
	}

	public void OnDestroy()
	{
		UIWidget wd = this.GetComponent<UIWidget>();
		if( wd != null )
		{
			// Setting null removes whatever callback the widget holds, so the destroyed component
			// is no longer called.
			wd.onRender = null;
		}
	}
	
	void onRender( Material mat)
	{
		// Material parameters are floats here, so each switch is encoded as 1 for on and 0 for
		// off.
		mat.SetFloat( "_Sw_Rect"			, ( sw_Rect ? 1 : 0 ) );
		mat.SetFloat( "_Sw_UseTexValue"		, ( sw_UseTexValue ? 1 : 0 ) );

		mat.SetColor( "_ColorA"				, colorA	);
		mat.SetColor( "_ColorB"				, colorB	);
		
		mat.SetFloat( "_ColorStrength"		, colorStrength );
		mat.SetFloat( "_TexStrength"		, texStrength	);
		
		// All values are pushed on every render call, so a runtime change through the properties
		// shows on the next draw.
		mat.SetFloat( "_Phase"				, phase			);
		mat.SetFloat( "_Timespeed"			, timespeed		);
		
		mat.SetFloat( "_Thickness"			, thickness		);
		mat.SetFloat( "_Twist"				, twist			);
	}
}
