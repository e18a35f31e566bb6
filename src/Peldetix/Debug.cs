using UnityEngine;

namespace Peldetix
{
	public class Debug
	{
		//------------------------------------------
		// Public Static
		//------------------------------------------

		public static void Log( object _Msg )
		{
#if !PRODUCTION
			UnityEngine.Debug.Log( _Msg );
#endif
		}

		public static void LogWarning( object _Msg )
		{
#if !PRODUCTION
			UnityEngine.Debug.LogWarning( _Msg );
#endif
		}

		public static void LogError( object _Msg )
		{
#if !PRODUCTION
			UnityEngine.Debug.LogError( _Msg );
#endif
		}
	}
}
