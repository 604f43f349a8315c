/*
 * Downloads a JSON list of asset bundles and then single bundles by name, keeping both in memory
 * for lookup. Update runs a phase machine: init sets DOWN_LIST, Update starts the list coroutine
 * once, and its callback moves to IDLE or ERROR. download fetches one bundle, using the hash and
 * CRC from the list, and bundleDelegate stores the result. After a network error, a message window
 * is shown, and closing it with code 1 retries whichever step failed, using eBeforPhase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleDownloader : DownloaderBase
{
	private enum E_PHASE {
		STOP = 0,
		DOWN_LIST = 1,
		DOWN_LIST_WAIT = 2,
		IDLE = 3,
		DOWN_FILE = 4,
		ERROR = 5,
	}

	private static readonly string URL_ANDROID = "and/";
	private static readonly string URL_WEB_PLAYER = "face/";
	private static readonly string URL_IOS = "ios/";
	private static readonly string URL_WEB_GL = "webgl/";
	private static readonly string LIST_NAME = "RES";

	private E_PHASE ePhase;
	/// <summary>
	/// Phase at the moment of the last error, read by onCloseWindow to choose between retrying the
	/// list and retrying the file.
	/// </summary>
	private E_PHASE eBeforPhase;
	private bool isLoaded;
	private bool isInit;
	private WindowManager winMng;
	/// <summary>
	/// List entries keyed by file name, filled only by addList.
	/// </summary>
	private Dictionary<string, AssetBundleInfo> dictInfo = new Dictionary<string, AssetBundleInfo>();
	private Dictionary<string, AssetBundle> dictBundle = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Last name passed to download, kept so a retry from the error window fetches the same file.
	/// </summary>
	private string sFileName = string.Empty;

	public bool IsLoaded {
		get { return isLoaded; }
	}

	public bool IsInit {
		get { return isInit; }
	}

	public bool IsError {
		get { return E_PHASE.ERROR == ePhase; }
	}

	private void Update() {
		switch( ePhase ) {
		// The phase is switched to DOWN_LIST_WAIT in the same frame, so the list coroutine starts
		// only once per request.
		case E_PHASE.DOWN_LIST:
			StartCoroutine( downList( getURL(), LIST_NAME ) );
			ePhase = E_PHASE.DOWN_LIST_WAIT;
			break;
		case E_PHASE.DOWN_LIST_WAIT:
			break;
		case E_PHASE.DOWN_FILE:
			break;
		}
	}

	/// <summary>
	/// Must run before anything else, because it sets winMng, which the error paths use, and arms
	/// the list download for the next Update.
	/// </summary>
	public void init() {
		isInit = false;
		isLoaded = false;
		ePhase = E_PHASE.DOWN_LIST;
		winMng = Singleton<WindowManager>.getInstance();
	}

	private void showErrorWin( int nMessageId ) {
		winMng.setCallBack( new WindowManager.OnCloseWindowDelegate( onCloseWindow ) );
		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		winMng.generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
	}

	protected void onCloseWindow( WindowBase window, WindowBase.CloseResult result ) {
		System.Type type = window.GetType();
		int nCode = result.code;
		// Only a MessageWindow closed with code 1 triggers a retry; any other close leaves the
		// phase at ERROR.
		if( type == typeof( MessageWindow ) && nCode == 1 ) {
			if( eBeforPhase == E_PHASE.DOWN_LIST_WAIT ) {
				ePhase = E_PHASE.DOWN_LIST;
			} else if( eBeforPhase == E_PHASE.DOWN_FILE ) {
				download( sFileName );
			}
		}
		winMng.removeCallBack( new WindowManager.OnCloseWindowDelegate( onCloseWindow ) );
	}

	private IEnumerator downList( string sUrl, string sFileName ) {
		// Waits until the cache can be used, since the bundle requests that follow pass a hash and
		// CRC.
		while( !Caching.ready ) {
			yield return null;
		}
		dictInfo.Clear();
		// Bundles are unloaded here directly, whatever isLoaded and the phase are.
		unloadAllAssetBundle( false );
		Singleton<ResourceManager>.getInstance().unLoadAssets();
		isLoaded = false;
		StartCoroutine( connect( sUrl + sFileName, sFileName, new DownloaderBase.ConnectDelegate( listDelegate ), false, 1 ) );
	}

	private void listDelegate( DownloaderBase.E_ERROR eError, DownloaderBase.ReceiveData data ) {
		AssetBundleInfo[] infoList = null;
		if( eError == DownloaderBase.E_ERROR.NETWORK ) {
			DebugUtil.LogError( "No Asset Bundle Data! Network Error." );
			// ePhase is still DOWN_LIST_WAIT here, which onCloseWindow later maps back to
			// DOWN_LIST.
			eBeforPhase = ePhase;
			endConnect( false, false, E_PHASE.ERROR );
			showErrorWin( 9 );
			return;
		}
		// A null text is not an error, and the code still ends in IDLE with isLoaded true and an
		// empty list.
		if( data.sText != null ) {
			infoList = LitJson.JsonMapper.ToObject<AssetBundleInfo[]>( data.sText );
			if( infoList != null ) {
				foreach( AssetBundleInfo info in infoList ) {
					addList( info );
				}
			} else {
				DebugUtil.LogError( "No Asset Bundle Data! None Data." );
				eBeforPhase = ePhase;
				endConnect( false, false, E_PHASE.ERROR );
				showErrorWin( 17 );
				return;
			}
		}
		endConnect( true, true, E_PHASE.IDLE );
	}

	public bool download( string sFileName ) {
		this.sFileName = sFileName;
		string sUrl = getURL() + sFileName;
		string sHash = string.Empty;
		uint nCRC = 0u;
		isLoaded = false;
		ePhase = E_PHASE.DOWN_FILE;
		// A name missing from the list shows message 20 and returns false without starting a
		// request.
		if( dictInfo.ContainsKey( sFileName ) ) {
			sHash = dictInfo[sFileName].sHash;
			nCRC = dictInfo[sFileName].nCRC;
			StartCoroutine( connect( sUrl, sFileName, new DownloaderBase.ConnectDelegate( bundleDelegate ), Hash128.Parse( sHash ), nCRC, true ) );
			return true;
		}
		showErrorWin( 20 );
		return false;
	}

	private void endConnect( bool isLoaded, bool isInit, E_PHASE ePhase ) {
		// Disposes the finished request before the flags change, so every callback path releases
		// it.
		disposeWWW();
		this.isLoaded = isLoaded;
		this.isInit = isInit;
		this.ePhase = ePhase;
	}

	private void bundleDelegate( DownloaderBase.E_ERROR eError, DownloaderBase.ReceiveData data ) {
		if( eError == DownloaderBase.E_ERROR.NETWORK ) {
			DebugUtil.LogError( "Not Found Asset Bundle Data!" );
			eBeforPhase = ePhase;
			endConnect( false, false, E_PHASE.ERROR );
			showErrorWin( 9 );
			return;
		}
		// Dictionary.Add throws if a bundle with this name is already stored, so a bundle must be
		// removed before it is downloaded again.
		dictBundle.Add( data.sName, data.bundle );
		endConnect( true, true, E_PHASE.IDLE );
	}

	public void removeMemory( string sFileName, bool unload = false ) {
		// Refuses while a request is running or nothing is loaded; true for unload also destroys
		// objects already loaded from the bundle.
		if( ePhase != E_PHASE.IDLE || !isLoaded ) {
			DebugUtil.LogWarning( "busy" );
			return;
		}
		if( !dictBundle.ContainsKey( sFileName ) ) {
			return;
		}
		dictBundle[sFileName].Unload( unload );
		dictBundle.Remove( sFileName );
	}

	public void removeAllAssetBundle( bool unload = false ) {
		// Unlike removeMemory, this also accepts DOWN_LIST, the phase that init sets before the
		// list request starts.
		if( ( ePhase != E_PHASE.IDLE && ePhase != E_PHASE.DOWN_LIST ) || !isLoaded ) {
			DebugUtil.LogWarning( "busy" );
			return;
		}
		unloadAllAssetBundle( unload );
	}

	private void unloadAllAssetBundle( bool unload ) {
		foreach( KeyValuePair<string, AssetBundle> pair in dictBundle ) {
			pair.Value.Unload( unload );
		}
		dictBundle.Clear();
	}

	public AssetBundle getAssetBundle( string sFileName ) {
		if( !dictBundle.ContainsKey( sFileName ) ) {
			return null;
		}
		return dictBundle[sFileName];
	}

	public bool existAssetBundle( string sFileName ) {
		return dictBundle.ContainsKey( sFileName );
	}

	public bool existList( string sFileName ) {
		return dictInfo.ContainsKey( sFileName );
	}

	public AssetBundleInfo getAssetBundleInfo( string sFileName ) {
		// Scans the values, but addList keys each entry by its own sFileName, so the result
		// matches a direct key lookup.
		foreach( KeyValuePair<string, AssetBundleInfo> pair in dictInfo ) {
			if( pair.Value.sFileName == sFileName ) {
				return pair.Value;
			}
		}
		return null;
	}

	private void addList( AssetBundleInfo info ) {
		// On duplicate names the first entry in the list wins and later ones are ignored.
		if( dictInfo.ContainsKey( info.sFileName ) ) {
			return;
		}
		dictInfo.Add( info.sFileName, info );
	}

	private string getURL() {
		Configure config = AccessInstance<Configure>.getComponent();
		switch( config.getPlatForm() ) {
		case 2:
			return config.sResUrl + URL_ANDROID;
		case 0:
			return config.sResUrl + URL_WEB_PLAYER;
		case 1:
			// In the "Prod" environment the iOS path gains a version folder, giving sResUrl +
			// "ios/v" + version + "/"; any other environment uses sResUrl + "ios/".
			if( config.sEnviroment == "Prod" ) {
				return config.sResUrl + URL_IOS + "v" + config.GetIosVersion + "/";
			}
			return config.sResUrl + URL_IOS;
		default:
			return config.sResUrl + URL_WEB_PLAYER;
		}
	}

	public void dumpList() {
		DebugUtil.LogWarning( "Download AssetBunudle List Dump" );
		foreach( KeyValuePair<string, AssetBundleInfo> pair in dictInfo ) {
			// Concatenating the pair uses KeyValuePair.ToString, so each line reads "[name,
			// info]:version".
			DebugUtil.Log( string.Concat( pair, ":", pair.Value.nVersion ) );
		}
		DebugUtil.LogWarning( "End List" );
	}
}
