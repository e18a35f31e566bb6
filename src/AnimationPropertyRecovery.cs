/*
 * Records chosen properties or public fields of Unity objects through reflection into serializable
 * slots, and writes those values back when the component is disabled or when Restore State is
 * picked from the context menu. Each BindingData snapshots one member in Record, which picks a
 * PropertyType from the member's type and packs the value into a Vector4, a string or an object
 * reference. Restore later unpacks that value into a cached object and assigns it through
 * reflection. Only the packed fields are serialized, so the reflection handles and the cached
 * value are rebuilt on the first Restore after loading.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class AnimationPropertyRecovery : MonoBehaviour
{
	/// <summary>
	/// Compared by exact type identity in ConvertToPropertyType, so a derived type matches only
	/// through the UnityEngine.Object subclass check.
	/// </summary>
	private static Type GAMEOBJECT_TYPE = typeof(GameObject);
	private static Type OBJECT_TYPE = typeof(UnityEngine.Object);
	private static Type QUATERNION_TYPE = typeof (Quaternion);
	private static Type VECTOR2_TYPE = typeof(Vector2);
	private static Type VECTOR3_TYPE = typeof(Vector3);
	private static Type VECTOR4_TYPE = typeof(Vector4);
	private static Type STRING_TYPE = typeof(string);
	private static Type FLOAT_TYPE = typeof(float);
	private static Type COLOR_TYPE = typeof(Color);
	private static Type BOOL_TYPE = typeof(bool);

	/// <summary>
	/// Walked in list order by Restore; each entry's return value is ignored, so one unsupported
	/// binding does not stop the others.
	/// </summary>
	[SerializeField]
	private List<BindingData> mBindingData;

	/// <summary>
	/// Disabling the component, which also happens before it is destroyed, writes every recorded
	/// value back.
	/// </summary>
	public void OnDisable(){
		Restore ();
	}

	[ContextMenu("Restore State")]
	public void Restore(){
		for ( int i = 0 , imax = mBindingData.Count ; i < imax ; i++ )
			mBindingData[i].Restore ();
	}

	[Serializable]
	public class BindingData{
		public enum PropertyType{
			Bool,
			Float,
			Vector2,
			Vector3,
			Vector4,
			Quaternion,
			Color,
			String,
			ObjectRef,
			NotSupport
		}

		[SerializeField]
		private UnityEngine.Object mObject;

		[SerializeField]
		private PropertyType mPropertyType;

		[SerializeField]
		private string mPropertyName;

		/// <summary>
		/// Shared packed storage for every numeric kind; unused components stay zero, e.g.
		/// Vector3(1,2,3) is kept as (1,2,3,0).
		/// </summary>
		[SerializeField]
		private Vector4 mValue;

		[SerializeField]
		private string mStringValue;

		[SerializeField]
		private UnityEngine.Object mRefValue;

		/// <summary>
		/// Not serialized: Restore fills these lazily by looking the member up again by name.
		/// </summary>
		private PropertyInfo mPropertyInfo;
		private FieldInfo mFieldInfo;

		private object mCachedValue;

		public UnityEngine.Object Object{
			get{ return mObject;}
		}

		public string Property{
			get{ return mPropertyName;}
		}

		/// <summary>
		/// Returns false when the member is missing or its type unsupported, but the target and
		/// name stay assigned either way.
		/// </summary>
		public bool Record( UnityEngine.Object obj ,string propertyName){
			mObject = obj;
			mPropertyName = propertyName;

			return WriteProperty (mObject, mPropertyName);
		}

		/// <summary>
		/// The property lookup wins when both a property and a field share the name; only the kind
		/// and packed value are stored here, not the PropertyInfo or FieldInfo.
		/// </summary>
		private bool WriteProperty(UnityEngine.Object obj,string propertyName){
			Type objType = obj.GetType();
			PropertyInfo p = objType.GetProperty( propertyName );
			FieldInfo f = objType.GetField( propertyName, BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.Public);

			if( p != null ){
				mPropertyType = ConvertToPropertyType ( p.PropertyType );
				WriteValue( mPropertyType , p.GetValue( obj , null ));
			}else if( f != null ){
				mPropertyType = ConvertToPropertyType ( f.FieldType );
				WriteValue( mPropertyType , f.GetValue( obj ));
			}else{
				PrintNotSupport( objType , mPropertyName);
				return false;
			}

			if ( mPropertyType == PropertyType.NotSupport) {
				PrintNotSupport (objType, mPropertyName);
				return false;
			}

			return true;
		}

		private bool PrintNotSupport(Type objectType,string propertyName,Exception e=null){
			StringBuilder sb = new StringBuilder();
			sb.Append( "Cant support this [" ).Append(objectType.Name).Append('.').Append(propertyName).Append("]");
			if( e != null ){
				sb.Append( ", reason : " ).Append (e.Message);
			}
			
			return false;
		}

		/// <summary>
		/// IsSubclassOf is strict, so a member typed exactly UnityEngine.Object gives NotSupport,
		/// while one typed Texture2D gives ObjectRef.
		/// </summary>
		private PropertyType ConvertToPropertyType( Type type ){
			if( type == BOOL_TYPE ) return PropertyType.Bool;
			if( type == FLOAT_TYPE ) return PropertyType.Float;
			if( type == VECTOR2_TYPE ) return PropertyType.Vector2;
			if( type == VECTOR3_TYPE ) return PropertyType.Vector3;
			if( type == VECTOR4_TYPE ) return PropertyType.Vector4;
			if( type == QUATERNION_TYPE ) return PropertyType.Quaternion;
			if( type == COLOR_TYPE ) return PropertyType.Color;
			if( type == STRING_TYPE ) return PropertyType.String;
			if( type.IsSubclassOf( OBJECT_TYPE ) ) return PropertyType.ObjectRef;

			return PropertyType.NotSupport;
		}

		/// <summary>
		/// Unpacks the stored value only when no cached value exists yet; once one is set, later
		/// calls reuse it.
		/// </summary>
		public bool Restore(){
			if ( mPropertyType == PropertyType.NotSupport)
				return PrintSetPropertyNotSupported ();

			if( mCachedValue == null ){
				mCachedValue = ReadValue( mPropertyType );
			}
			//Special Case  GameObject.active
			if( mObject.GetType() == GAMEOBJECT_TYPE && mPropertyName.Equals("activeSelf")){
				var go = mObject as GameObject;
				go.SetActive( (bool)mCachedValue );
				return true;
			}

			//Straight Normal Way
			if(  mPropertyInfo != null ){
				mPropertyInfo.SetValue( mObject , mCachedValue , null );
			}else if( mFieldInfo != null ){
				mFieldInfo.SetValue( mObject , mCachedValue);
			}else{
				//If mPropertyInfo and mField info is null , try to get the info again .
				if( mPropertyInfo == null ){
					Type type = mObject.GetType ();
					mPropertyInfo = type.GetProperty( mPropertyName );

					if( mPropertyInfo != null ){
						mPropertyInfo.SetValue( mObject , mCachedValue , null );
					}

				}
				// Runs even when the property lookup above succeeded; once either handle is found,
				// later calls take the direct branches above.
				if( mFieldInfo == null ){
					Type type = mObject.GetType ();
					mFieldInfo = type.GetField( mPropertyName, BindingFlags.Instance  | BindingFlags.FlattenHierarchy | BindingFlags.Public);

					if( mFieldInfo != null ){
						mFieldInfo.SetValue( mObject , mCachedValue);
					}
				}

				// Neither lookup found a member, so nothing was written.
				if( (mPropertyInfo == null) && (mFieldInfo == null) )
					return PrintSetPropertyNotSupported ();
			}

			return true;
		}

		public bool PrintSetPropertyNotSupported(){
			return false;
		}

		/// <summary>
		/// Unboxes by kind: a bool becomes 1 or 0 in x, a Color converts to (r,g,b,a), and String
		/// or ObjectRef leave mValue untouched; NotSupport writes nothing.
		/// </summary>
		private void WriteValue( PropertyType type,object value){
			if( type  == PropertyType.Bool ){
				var v = (bool)value;
				this.mValue = new Vector4( (v)? 1 : 0 , 0);
			}else if( type == PropertyType.Float ){
				var v = (float)value;
				mValue = new Vector4( v , 0 );
			}else if( type == PropertyType.Vector2 ){
				var v = (Vector2)value;
				mValue = new Vector4( v.x , v.y );
			}else if( type == PropertyType.Vector3 ){
				var v = (Vector3)value;
				mValue = new Vector4( v.x , v.y , v.z );
			}else if( type == PropertyType.Vector4 ){
				mValue = (Vector4)value;
			}else if (type == PropertyType.Quaternion){
				var q = (Quaternion)value;
				mValue = new Vector4 (q.x, q.y, q.z, q.w);
			}else if( type == PropertyType.Color ){
				var c = (Color)value;
				mValue = (Color)c;
			}else if( type == PropertyType.String ){
				var s = (string)value;
				mStringValue = s;
			}else if( type == PropertyType.ObjectRef ){
				mRefValue = value as UnityEngine.Object;
			}
		}

		/// <summary>
		/// Inverse of WriteValue: a Bool is true when x is nonzero, so a stored 1 reads back as
		/// true; NotSupport returns null.
		/// </summary>
		private object ReadValue(PropertyType propType){
			switch( propType ){
			case PropertyType.Bool: return mValue.x != 0;
			case PropertyType.Float: return mValue.x;
			case PropertyType.Vector2: return new Vector2( mValue.x , mValue.y );
			case PropertyType.Vector3: return new Vector3( mValue.x , mValue.y , mValue.z );
			case PropertyType.Vector4: return mValue;
			case PropertyType.Color: return (Color)mValue;
			case PropertyType.Quaternion: return new Quaternion (mValue.x, mValue.y, mValue.z, mValue.w);
			case PropertyType.String: return mStringValue;
			case PropertyType.ObjectRef: return mRefValue;
			default:
				break;
			}

			return null;
		}
	}
}
