/*
 * Builds one lobby game entry from a tab-separated row and keeps its flags, its status, and a
 * SceneFileInfo for the game's downloadable file. The entry pushes that state into a bound
 * GameUnit2 display and re-checks the level lock when a subscribed BasicInfo reports a level
 * change. File events from SceneFileInfo pass through OnFileStatusChanged, which updates the
 * display, drives the loading screen when a download was started with a request to play, and then
 * notifies registered callbacks. Only an Enabled entry reacts to clicks and level changes or shows
 * its file status; default entries start NotAvailable and parsed ones start Disabled.
 */
using System;
using Utility;

namespace Lobby
{
	public class GameEntry
	{
		public enum Feature : int
		{
			Normal = 0 ,
			New = 1 ,
			Remake = 2 ,
			Hot = 3 ,
			ComingSoon = 4 ,
		}

		public enum Type : int
		{
			None = 0 ,
			Slot = 1 ,
			TigerSlot = 2 ,
			Classic = 3 ,
			PachiSlot = 4 ,
			Special = 5 ,
			TableGame = 6 ,

		}

		// ------------------------------

		public enum GameStatus : int
		{
			Enabled = 0 ,
			Disabled = 1 ,
			NotAvailable = 2 ,		// Db not exist
		}

		// ------------------------------

		public enum PlayerType : int
		{
			Guest = 0 ,
			RegularMember = 1 ,
		}

		// ------------------------------

		private bool				mIsGame;
		private bool				mForceDisable;
		private bool				mHasSilverMode;
		private bool				mGotoGameOnFinishDownload;

		private int					mOrder;
		private int					mGameID;
		private int					mRequiredLevel;

		private string				mGameName;
		private	string				mDownloadMessage;
		private bool				mOpenForLevel0;
		private Feature				mGameFeature;
		private Type				mGameType;
		private GameStatus			mGameStatus;
		private GameUnit2			mDisplayUnit;
		private SceneFileInfo		mFileInfo;
		private BasicInfo			mBasicInfo;

		private Action<SceneFileInfo.FileStatus>	mOnFileChangedCallback;

		public GameEntry()
		{
			mIsGame = true;
			mForceDisable = false;
			mHasSilverMode = false;

			// Largest possible order value; the parsing constructor replaces it with the row's
			// first cell.
			mOrder = int.MaxValue;
			mGameID = 0;
			mRequiredLevel = 0;
			mOpenForLevel0 = false;
			mGameFeature = Feature.Normal;
			mGameType = Type.None;
			// NotAvailable makes the Enabled setter ignore every change, so a default-built entry
			// can never become Enabled.
			mGameStatus = GameStatus.NotAvailable;

			mGameName = string.Empty;
			mDownloadMessage = string.Empty;

			mFileInfo = new SceneFileInfo( RentetiaUtility.GetDocFileName(string.Empty) , "Game00" );
			mFileInfo.SetFileStatusListener( OnFileStatusChanged );
		}
		
		// ------------------------------
		
		public GameEntry( string initData )
		{
			// A row holds nine cells: order, ID, open-for-level-0, required level, feature,
			// force-disable, is-game, type and silver flag. For example
			// "3\t12\tFalse\t5\t1\tFalse\tTrue\t1\t0" gives order 3, ID 12, required level 5,
			// feature New, type Slot and no silver mode. A null initData throws here, before the
			// try.
			string[] items = initData.Split( '\t' );
			// Any failure in the block, such as too few cells or a non-numeric cell, is rethrown
			// as an ArgumentException that quotes the whole row.
			try {
				mOrder = int.Parse(items[ 0 ]);
				mGameID = int.Parse(items[ 1 ]);	// Game GameID
				// A cell holding the text "True" sets this flag to true; any other text leaves it
				// false.
				mOpenForLevel0 = items[ 2 ].Equals( "True" );	// Open for player level 0
				mRequiredLevel = int.Parse(items[ 3 ]);			// Player required level
				// The casts do not check their range, so a number like 9 yields an enum value with
				// no name.
				mGameFeature = (Feature)int.Parse(items[ 4 ]);	// 1 = New , 2 = Remake , 3 = Hot , 4 = Coming Soon
				mForceDisable = items[ 5 ].Equals( "True" );
				mIsGame = items[ 6 ].Equals( "True" );			// GameEntry or feature
				mGameType = (Type)int.Parse(items[ 7 ]);		// 1 = Slot , 2 = TigerSlot , 3 = Classic , 4 = PachiSlot , 5 = Special, 6 = TableGame
				// Only the exact number 1 turns silver mode on; other numbers leave it off.
				mHasSilverMode = int.Parse( items[ 8 ] ) == 1;
			
				// Starting as Disabled rather than NotAvailable lets the Enabled setter switch
				// this entry on later.
				mGameStatus = GameStatus.Disabled;
				mGameName = RentetiaUtility.GetGameName( mGameID );
				// The download percentage is appended to this text while the loading screen is
				// shown.
				mDownloadMessage = mGameName + RentetiaUtility.GetSystemMsg( 12038 ) + "   ";

				// D2 pads the ID to two digits: ID 7 gives "game07" and ID 123 gives "game123".
				string gameDataName = string.Format( "game{0:D2}" , mGameID );
				string docFileName = RentetiaUtility.GetDocFileName( string.Empty );
				mFileInfo = new SceneFileInfo( docFileName , gameDataName );
				mFileInfo.SetFileStatusListener( OnFileStatusChanged );
			}
			catch {
				throw new ArgumentException( "Initial data is wrong : [" + initData + "] ." );
			}
		}
		
		// ------------------------------
		
		public bool IsGame
		{ 
			get{ return mIsGame; }
		}
		
		public bool ForceClose
		{
			get { return mForceDisable; }
		}

		public bool HasSilverMode
		{
			get { return mHasSilverMode; }
		}

		public bool Enabled
		{
			get{ return mGameStatus == GameStatus.Enabled;}
			// Writes are ignored for NotAvailable, ComingSoon and force-disabled entries.
			// Disabling cancels any download and shows the file as Newest, so no download state
			// stays visible.
			set {
				if( mGameStatus == GameStatus.NotAvailable ) {
					return;
				}

				if( mGameFeature == Feature.ComingSoon ) {
					return;
				}

				if( mForceDisable ) {
					return;
				}

				if( value ) {
					mGameStatus = GameStatus.Enabled;
					if( mDisplayUnit != null ) {
						// Lock rule: level 0 is unlocked when the game is open for level 0;
						// otherwise the level must reach RequiredLevel. With required level 5,
						// level 4 is locked and level 5 is unlocked.
						int playerLevel = BasicInfo.Level;
						if( playerLevel == 0 && mOpenForLevel0 ) {
							mDisplayUnit.HideLevelLock();
						}
						else if( playerLevel >= mRequiredLevel ) {
							mDisplayUnit.HideLevelLock();
						}
						else {
							mDisplayUnit.ShowLevelLock();
						}
						mDisplayUnit.SetStuts( GameStatus.Enabled );
						mDisplayUnit.SetFileStatus( mFileInfo.Status );
					}
				}
				else {
					mGameStatus = GameStatus.Disabled;
					mFileInfo.CancelDownloadFile();

					if( mDisplayUnit != null ) {
						mDisplayUnit.HideLevelLock();
						mDisplayUnit.SetStuts( GameStatus.Disabled );
						mDisplayUnit.SetFileStatus( SceneFileInfo.FileStatus.Newest );
					}
				}
			}
		}

		public bool IsWaitingDownload
		{
			get { return mFileInfo.Status == SceneFileInfo.FileStatus.WaitDownload; }
		}

		public bool IsDownloading
		{
			get { return mFileInfo.Status == SceneFileInfo.FileStatus.Downloading; }
		}

		public bool FileExist
		{
			get { return mFileInfo.IsFileExist; }
		}

		public int Order
		{
			get { return mOrder; }
		}
		
		public int GameID
		{
			get{ return mGameID;}
		}
		
		public int RequiredLevel
		{
			get{ return mRequiredLevel; }
		}

		public string FileName
		{
			get { return mFileInfo.Name; }
		}

		public string ManifestName
		{
			get { return mFileInfo.ManifestName; }
		}

		public bool OpenForLevel0
		{
			get{ return mOpenForLevel0;}
		}

		public Type GameType
		{
			get{ return mGameType; }
		}
		
		public Feature GameFeature
		{
			get{ return mGameFeature; }
		}
		
		public GameUnit2 DisplayUnit
		{
			get { return mDisplayUnit; }
		}
		
		public void BindGameUnit( GameUnit2 unit )
		{
			mDisplayUnit = unit;
			// The logo name uses a capital G: ID 7 gives "Game07".
			mDisplayUnit.SetGameLogo( string.Format( "Game{0:00}" , mGameID ) );
			mDisplayUnit.SetSilverIcon( mHasSilverMode );
			mDisplayUnit.SetGameFeature( mGameFeature );
			mDisplayUnit.SetGameType( mGameType );
			mDisplayUnit.SetRequiredLevel( mRequiredLevel );
			mDisplayUnit.SetClickCallback( OnClickDisplayUnit );

			// The branches are checked in order. ID 0 or NotAvailable comes first. ComingSoon is
			// shown as Enabled but without a lock or file state. Disabled entries come next, and
			// only Enabled entries get the lock check and the live file status.
			if( mGameID == 0 || mGameStatus == GameEntry.GameStatus.NotAvailable ) {
				mDisplayUnit.HideLevelLock();
				mDisplayUnit.SetStuts( GameStatus.NotAvailable );
				mDisplayUnit.SetFileStatus( SceneFileInfo.FileStatus.Newest );
			}
			else if( mGameFeature == GameEntry.Feature.ComingSoon ) {
				mDisplayUnit.HideLevelLock();
				mDisplayUnit.SetStuts( GameEntry.GameStatus.Enabled );
				mDisplayUnit.SetFileStatus( SceneFileInfo.FileStatus.Newest );
			}
			else if( mForceDisable || mGameStatus == GameStatus.Disabled ) {
				mDisplayUnit.HideLevelLock();
				mDisplayUnit.SetStuts( GameStatus.Disabled );
				mDisplayUnit.SetFileStatus( SceneFileInfo.FileStatus.Newest );
			}
			else if( mGameStatus == GameStatus.Enabled ) {
				int playerLevel = BasicInfo.Level;
				if( playerLevel == 0 && mOpenForLevel0 ) {
					mDisplayUnit.HideLevelLock();
				}
				else if( playerLevel >= mRequiredLevel ) {
					mDisplayUnit.HideLevelLock();
				}
				else {
					mDisplayUnit.ShowLevelLock();
				}
				mDisplayUnit.SetStuts( GameStatus.Enabled );
				mDisplayUnit.SetFileStatus( mFileInfo.Status );
				// Progress is pushed only while downloading, so a unit bound mid-download shows
				// the current fraction at once.
				if( mFileInfo.Status == SceneFileInfo.FileStatus.Downloading ) {
					mDisplayUnit.SetDownloadProgress( mFileInfo.DownloadProgress );
				}
			}
		}

		public void SetBasicInfo( BasicInfo basicInfo )
		{
			// Unhooking the old source first keeps exactly one BasicInfo feeding level changes;
			// passing null only unsubscribes.
			if( mBasicInfo != null ) {
				mBasicInfo.OnLevelChanged -= OnPlayerLevelChanged;
			}

			mBasicInfo = basicInfo;

			if( mBasicInfo != null ) {
				mBasicInfo.OnLevelChanged += OnPlayerLevelChanged;
			}
		}

		/// <summary>
		/// Only the level subscription is detached; file callbacks and the bound display unit stay
		/// in place.
		/// </summary>
		public void Dispose()
		{
			if( mBasicInfo != null ) {
				mBasicInfo.OnLevelChanged -= OnPlayerLevelChanged;
			}

			mBasicInfo = null;
		}

		public void RegisterFileChangedCallback( Action<SceneFileInfo.FileStatus> callback )
		{
			// This is a multicast delegate: registering the same callback twice makes it run
			// twice, and each unregister removes one copy.
			mOnFileChangedCallback += callback;
		}

		public void UnregisterFileChangedCallback( Action<SceneFileInfo.FileStatus> callback )
		{
			mOnFileChangedCallback -= callback;
		}

		public void CheckGameFile()
		{
			// The file status is refreshed even when the display is then left untouched by the
			// gates below.
			mFileInfo.UpdateFileStatus();

			if( mDisplayUnit == null ) {
				return;
			}
			if( mGameStatus != GameStatus.Enabled ) {
				return;
			}
			if( mGameFeature == GameEntry.Feature.ComingSoon ) {
				return;
			}
			if( mForceDisable ) {
				return;
			}

			mDisplayUnit.SetFileStatus( mFileInfo.Status );
		}

		/// <summary>
		/// Only a queued download is cancelled; one already in progress keeps running.
		/// </summary>
		public void CancelWaitDownload()
		{
			if( mFileInfo.Status == SceneFileInfo.FileStatus.WaitDownload ) {
				mFileInfo.CancelDownloadFile();
			}
		}

		public void DeleteFile()
		{
			mFileInfo.DeleteFile();
		}

		/// <summary>
		/// Deletes the game's files; returns the error text, or null when it went well.
		/// </summary>
		public string Delete()
		{
			try
			{
				DeleteFile();
				return null;
			}
			catch (System.Exception e)
			{
				return e.Message;
			}
		}

		public void GotoGameWhenFinishDownload()
		{
			// Has an effect only while downloading: it shows the loading screen and sets the flag
			// that OnFinishDownload uses to enter the game.
			if( mFileInfo.Status == SceneFileInfo.FileStatus.Downloading ) {
				XMain.instance.ShowLoading();
				mGotoGameOnFinishDownload = true;
			}
		}

		public override string ToString()
		{
			string result = new System.Text.StringBuilder()
				.Append( "IsGame : " ).Append( mIsGame ).Append( "\n" )
				.Append( "GameID : " ).Append( mGameID ).Append( "\n" )
				.Append( "GameType : " ).Append( mGameType ).Append( "\n" )
				.Append( "GameFeature : " ).Append( mGameFeature ).Append( "\n" )
				.Append( "HasSilver : " ).Append( mHasSilverMode ).Append( "\n" )
				.Append( "OpenForLvel0 : " ).Append( mOpenForLevel0 ).Append( "\n" )
				.Append( "RequiredLevel : " ).Append( mRequiredLevel ).Append( "\n" )
				.Append( "ForceDisable : " ).Append( mForceDisable ).Append( "\n" )
				.ToString();
			return result;
		}

		/// <summary>
		/// Reads the level from BasicInfo.Level and applies the same lock rule as the Enabled
		/// setter; status and file display are not touched.
		/// </summary>
		private void OnPlayerLevelChanged( int newLevel )
		{
			if( mDisplayUnit == null ) {
				return;
			}
			if( mGameStatus != GameEntry.GameStatus.Enabled ) {
				return;
			}
			if( mGameFeature == GameEntry.Feature.ComingSoon ) {
				return;
			}
			if( mForceDisable ) {
				return;
			}

			int playerLevel = BasicInfo.Level;
			if( playerLevel == 0 && mOpenForLevel0 ) {
				mDisplayUnit.HideLevelLock();
			}
			else if( playerLevel >= mRequiredLevel ) {
				mDisplayUnit.HideLevelLock();
			}
			else {
				mDisplayUnit.ShowLevelLock();
			}
		}

		private void OnFileStatusChanged( SceneFileInfo.Event e )
		{
			SceneFileInfo.FileStatus fileStatus = mFileInfo.Status;

			// Change display unit
			if( mDisplayUnit != null ) {
				// The empty branches leave the unit as it was for force-disabled, non-Enabled or
				// ComingSoon entries, so it keeps the Newest state set earlier.
				if( mForceDisable ) {

				}
				else if( mGameStatus != GameEntry.GameStatus.Enabled ) {

				}
				else if( mGameFeature == GameEntry.Feature.ComingSoon ) {

				}
				else {
					mDisplayUnit.SetFileStatus( fileStatus );
				}
			}

			switch( e ) {
			case SceneFileInfo.Event.OnDownloading:
				{
					float progress = mFileInfo.DownloadProgress;
					Public.Loading loading = XMain.instance._loading;
					if( mDisplayUnit != null ) {
						mDisplayUnit.SetDownloadProgress( progress );
					}
					// The loading screen is updated only when the player asked to play after
					// download; format "p" shows a fraction such as 0.5 as a percentage.
					if( loading != null && mGotoGameOnFinishDownload ) {
						loading.setProgress( progress );
						loading.setLoadingMessage( mDownloadMessage + progress.ToString( "p" ) );
					}
				}
				break;
			case SceneFileInfo.Event.OnFaildDownload:
				// A failure clears the pending request and closes the loading screen if it is
				// showing.
				if( mGotoGameOnFinishDownload ) {
					mGotoGameOnFinishDownload = false;
					if( XMain.instance.isLoadingShowing() ) {
						XMain.instance.DestroyLoading();
					}
				}
				// The message box appears only in the lobby with no loading screen; otherwise the
				// failed ID is recorded through GameSelect.
				if( XMain.instance.isInLobby() && XMain.instance.isLoadingShowing() == false ) {
					UIMsgBox.Show( mGameName + RentetiaUtility.GetSystemMsg( 50020 ) , null , null , MsgBoxType.MsgBoxType_Ok , 0 );
				}
				else {
					GameSelect.AddDownloadFailedGameId( mGameID );
				}
				break;
			case SceneFileInfo.Event.OnFinishDownload:
				// The flag is cleared whether or not the game is entered; the game is entered only
				// if the lobby is still current.
				if( mGotoGameOnFinishDownload ) {
					mGotoGameOnFinishDownload = false;
					if( XMain.instance.isInLobby() ) {
						GameSelectHandler.CheckAndGotoGame( mGameID );
					}
				}
				break;
			default:
				
				break;
			}

			// Notify mOnFileChangedCallback.
			if( mOnFileChangedCallback != null ) {
				mOnFileChangedCallback( fileStatus );
			}
		}
		
		private void OnClickDisplayUnit()
		{
			// Since GameStatus has three values, only an Enabled entry passes this check.
			if( 	mGameStatus == GameStatus.Disabled 
			 	|| 	mGameStatus == GameStatus.NotAvailable 
			 	|| 	mGameFeature == GameEntry.Feature.ComingSoon 
			 	|| 	mForceDisable ) {
				return;
			}
			if( IsGame == false || mGameID == 0 ) {
				return;
			}

			int playerLevel = BasicInfo.Level;
			// Level 0 is blocked only when a level is required and the game is not open for level
			// 0, while positive levels are blocked below RequiredLevel. With required level 3 and
			// not open, levels 0 and 2 are blocked and level 3 passes.
			if( 	( playerLevel == 0 && mRequiredLevel > 0 && ( mOpenForLevel0 == false ) ) 
				|| 	( playerLevel > 0 && playerLevel < mRequiredLevel ) ) {
				return;
			}

			// Newest starts the game behind a loading screen, while Outdated or NotExist starts a
			// download. Other statuses, such as waiting or downloading, make the click do nothing.
			switch( mFileInfo.Status ) {
			case SceneFileInfo.FileStatus.Newest:
				XMain.instance.ShowLoading();
				GameSelectHandler.CheckAndGotoGame( mGameID );
				break;

			case SceneFileInfo.FileStatus.Outdated:
			case SceneFileInfo.FileStatus.NotExist:
				mFileInfo.DownloadFile();
				break;
			}
		}
	}
	
}
