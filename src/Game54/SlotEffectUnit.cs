using UnityEngine;

namespace Game54 {
public class SlotEffectUnit : MonoBehaviour {
	#region vars
		/* variables */
		public Transform     m_Trans;

		public UISprite      m_Sprite;

		public GameObject    m_Wild_Big_Num;
		public UIUnityRenderer m_Wild_Big_Num_Mat;
		public Texture[]     m_Wild_Big_Num_Img;
		public FrameAnim     m_Wild_Big;

		public FrameAnim     m_Wild_Small;

		public FrameAnim     m_Frame;

		public Animator      m_FG_IconAnim;
		public Transform     m_FG_IconTrans;
		public UISprite[]    m_FG_IconSpr;
		public GameObject    m_FG_IconAnim_Add;

		public IconBonusAnim m_BG_IconAnim;

		Vector3 SetVec = Vector3.zero;
	#endregion
	
	#region Set & Get
		public float Alpha {
			set{ m_Sprite.alpha = value; }
			get{ return m_Sprite.alpha; }
		}
		public Color Color {
			set{ m_Sprite.color = value; }
			get{ return m_Sprite.color; }
		}
		public Vector3 Position {
			set{ m_Trans.localPosition = value; }
			get{ return m_Trans.localPosition; }
		}
		public string SpriteName {
			set{ m_Sprite.spriteName = value;
				 m_Sprite.MakePixelPerfect(); }
			get{ return m_Sprite.spriteName; }
		}
		public int Depth {
			set{ m_Sprite.depth = value; }
			get{ return m_Sprite.depth; }
		}
	#endregion

	#region public - 1st Functions

		public void setWild_Big_Num ( int _num = 0 )
		{
			if( m_Wild_Big_Num == null )
				return;

			m_Wild_Big_Num_Mat.material.SetTexture( "_MainTex" , m_Wild_Big_Num_Img[ _num ] );
		}

		public void Wild_Big ( bool _active )
		{
			if( m_Wild_Big == null || m_Wild_Big_Num == null )
				return;

			if( _active ){
				m_Wild_Big.Play( false );
				m_Wild_Big_Num.SetActive( true );
			}
			else{
				m_Wild_Big.Stop( false );
				m_Wild_Big_Num.SetActive( false );
			}
		}

		public void Wild_Small ( bool _active )
		{
			if( _active ){
				m_Wild_Small.Play( false );
			}
			else{
				m_Wild_Small.Stop( false );
			}
		}
		
		
		public void SetFrameSound_Close ( )
		{
			m_Frame.SetIsPlaySound( false );
		}
		
		public void Frame ( bool _active , int _type = 0 )
		{
			if( _active ){
				m_Frame.Play( _type );
			}
			else{
				m_Frame.Stop( false );
			}
		}
		
		public void BGIconAnim ( bool _active , int _type = 0 , bool _isPlaySound = false)
		{
			if( _active ){
				m_BG_IconAnim.PlayIconBonus( true , _type , _isPlaySound);
			}
			else{
				m_BG_IconAnim.PlayIconBonus( false , 0 , false);
			}
		}

		public void FGIconAnim ( bool _active , int _type = 0 )
		{
			if( _active ){
				m_FG_IconAnim.gameObject.SetActive( true );
				m_FG_IconAnim.SetTrigger( GetFGIcon_State( _type ) );
				SetVec.x = GetFGIcon_Scale( _type );
				SetVec.y = GetFGIcon_Scale( _type );
				SetVec.z = GetFGIcon_Scale( _type );
				m_FG_IconTrans.localScale = SetVec;
				
				m_FG_IconSpr[0].spriteName = GetFGIcon_BgName( _type );
				m_FG_IconSpr[0].MakePixelPerfect();
				m_FG_IconSpr[1].spriteName = GetFGIcon_EdgeName( _type );
				m_FG_IconSpr[1].MakePixelPerfect();
			}
			else{
				m_FG_IconAnim.gameObject.SetActive( false );
			}
		}

		public void FGIconAnim_Add ( bool _active )
		{
			if( _active ){
				m_FG_IconAnim_Add.SetActive( true );
			}
			else{
				m_FG_IconAnim_Add.SetActive( false );
			}
		}
		
		private string GetFGIcon_State ( int _type = 0 )
		{
			switch( _type ){
				case 1:
					break;
				case 2:
					return "FG_00";
				case 3:
					return "FG_01";
				case 4:
					return "FG_02";
				case 5:
					return "FG_03";
				case 6:
					return "FG_04";
				case 7:
					return "FG_05";
			}

			return string.Empty;
		}
		private string GetFGIcon_BgName ( int _type = 0 )
		{
			switch( _type ){
				case 1:
					break;
				case 2:
					return "FG_bkg_00";
				case 3:
					return "FG_bkg_01";
				case 4:
					return "FG_bkg_02";
				case 5:
					return "FG_bkg_03";
				case 6:
					return "FG_bkg_04";
				case 7:
					return "FG_bkg_05";
			}

			return string.Empty;
		}
		private string GetFGIcon_EdgeName ( int _type = 0 )
		{
			switch( _type ){
				case 1:
					return string.Empty;
				case 2:
					return "FG_edge_00";
				case 3:
					return "FG_edge_01";
				case 4:
					return "FG_edge_02";
				case 5:
					return "FG_edge_03";
				case 6:
					return "FG_edge_04";
				case 7:
					return "FG_edge_05";
			}

			return string.Empty;
		}
		private float GetFGIcon_Scale ( int _type = 0 )
		{
			switch( _type ){
				case 1:
					break;
				case 2:
					return 1f;
				case 3:
					return 1f;
				case 4:
					return 1f;
				case 5:
					return 1f;
				case 6:
					return 0.827f;
				case 7:
					return 0.735f;
			}

			return 0f;
		}
	#endregion

} // SlotEffectUnit

}
