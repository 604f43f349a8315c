/*
 * Runs a per-frame phase machine that sets up the shared ExtraResourceDownloader, then downloads
 * one listed pack file on request, decrypts it through PackFileUtil into named entries and keeps
 * them in dictPack under the file name. Callers call initDownloader(), let update() run until
 * IsInit or IsError is true, then call download() with an index and poll IsDownloaded before
 * reading entries with getData or getDataToString. Indexes run from 0 up to PACK_INVALID minus one
 * and select a name in FILE_LIST.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackFileManager :	Singleton<PackFileManager>, ISingleTon 
{
	// 読み込み定義
	public static readonly int		PACK_TEXT	= 0;
	/// <summary>
	/// Exclusive upper bound for every index check; indexes below it are used directly on
	/// FILE_LIST, so it must not exceed that array's length.
	/// </summary>
	public static readonly int		PACK_INVALID= 1;

	// 読み込みファイルリスト
	readonly string[]		FILE_LIST =
	{
		"SOBAD0"
	};

	
	/// <summary>
	/// STOP is the initial phase until initDownloader(); DOWNLOAD lasts a single update before
	/// moving to WAIT_DOWNLOAD or ERROR.
	/// </summary>
	enum E_PHASE
	{
		STOP = 0,
		INIT,
		INIT_WAIT,
		DOWNLOAD,
		WAIT_DOWNLOAD,
		IDLE,
		ERROR,
	};

	E_PHASE						ePhase;
	ExtraResourceDownloader		downloader;
	/// <summary>
	/// Set by download() and used by the WAIT_DOWNLOAD step to pick the file name.
	/// </summary>
	int							nIndex		= -1;

	bool						bIsInit;
	/// <summary>
	/// Set once initialisation succeeds, cleared by download(), and set again when that download
	/// ends, whether it succeeded or failed.
	/// </summary>
	bool						bIsDownloaded;

	Dictionary<string, PackFileInfo[]>		dictPack		= new Dictionary<string, PackFileInfo[]>();

	public PackFileManager()
	{
	}
	
	/// <summary>
	/// 初期化されているかどうか
	/// </summary>
	public bool IsInit
	{
		get { return bIsInit; }
	}

	/// <summary>
	/// 現在の状態がError状態かどうか
	/// </summary>
	public bool IsError
	{
		get { return (E_PHASE.ERROR == ePhase); }
	}

	/// <summary>
	/// ダウンロード可能かどうか
	/// </summary>
	public bool CanDownload
	{
		get { return bIsDownloaded; }
	}

	public bool IsDownloaded
	{
		get { return bIsDownloaded; }
	}


	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		switch( ePhase )
		{
			case E_PHASE.STOP:
				break;
			
			case E_PHASE.INIT:
				// The downloader is fetched once from SystemInstance and reused by later
				// re-initialisations.
				if( null == downloader ) {
					SystemInstance inst = AccessInstance<SystemInstance>.getComponent();
					downloader = inst.ExResDownloader;
				}
				downloader.init();
				ePhase = E_PHASE.INIT_WAIT;
				break;

			case E_PHASE.INIT_WAIT:
				// IsLoaded marks that initialisation has finished; IsInit then tells success from
				// failure.
				if( downloader.IsLoaded ) {
					if( downloader.IsInit ) {
						bIsInit = true;
						bIsDownloaded = true;
						ePhase = E_PHASE.IDLE;
					} else {
						DebugUtil.LogError( "Pack File 初期化エラー" );
						ePhase = E_PHASE.ERROR;
					}
				}
				break;

			case E_PHASE.DOWNLOAD:
				startDownload();
				break;

			case E_PHASE.WAIT_DOWNLOAD:
				if( !downloader.IsDownloading ) {
					if( !downloader.IsError ) {
						// 複号化
						PackFileInfo[] pfi = PackFileUtil.decryptToPFI( downloader.getTextData( FILE_LIST[ nIndex ] ) );
						// A null result means the downloaded text could not be decrypted.
						if( null == pfi ) {
							DebugUtil.LogError( "Pack File 複合化エラー" );
							ePhase = E_PHASE.ERROR;
						} else {
							// 辞書に入れ込んで、ダウンロードファイルの削除
							dictPack[ FILE_LIST[ nIndex ] ] = pfi;
							// The entries are stored, replacing any earlier ones for that file,
							// before the downloader's copy is deleted, so later reads rely only on
							// dictPack.
							downloader.deleteData( FILE_LIST[ nIndex ] );
							ePhase = E_PHASE.IDLE;
						}
					} else {
						DebugUtil.LogError( "Pack File ダウンロードエラー" );
						ePhase = E_PHASE.ERROR;
					}
					// Set on both paths so download() accepts a new request after a failure too.
					bIsDownloaded = true;
				}
				break;

			case E_PHASE.ERROR:
				break;
		}
	}

	/// <summary>
	/// ダウンロード初期化
	/// </summary>
	public void initDownloader()
	{
		// Resets state so that download() is refused and lookups fail until update() finishes the
		// new initialisation.
		bIsInit					= false;
		bIsDownloaded			= false;
		dictPack.Clear();
		ePhase	= E_PHASE.INIT;
	}
	public bool download( int nIndex )
	{
		// Refused while a download is in flight, because bIsDownloaded is cleared until
		// WAIT_DOWNLOAD finishes or the download fails to start.
		if( (0 > nIndex) || 
			(PACK_INVALID <= nIndex) || 
			(!CanDownload) ) {
			DebugUtil.LogWarning( "Pack File Manager download error" );
			return false;
		}

		bIsDownloaded	= false;
		this.nIndex		= nIndex;
		ePhase			= E_PHASE.DOWNLOAD;
		return true;
	}
	
	/// <summary>
	/// ダウンロードしたデータ削除
	/// </summary>
	public void clear()
	{
		dictPack.Clear();
	}
	public void delete( int nIndex )
	{
		if( (0 > nIndex) || (PACK_INVALID <= nIndex) ) {
			DebugUtil.LogWarning( "not use:" + nIndex );
			return;
		}
	
		// Removing a file that was never downloaded leaves the dictionary unchanged.
		dictPack.Remove( FILE_LIST[ nIndex ] );
	}
	
	/// <summary>
	/// データ取得
	/// </summary>
	public byte[] getData( int nIndex, string sKey )
	{
		PackFileInfo[]	pfi = null;
		// isData() validates the index, key and presence, so the lookup below cannot miss the
		// dictionary key.
		if( !isData( nIndex, sKey ) ) {
			return null;
		}
		
		pfi		= dictPack[ FILE_LIST[ nIndex ] ];
		for( int i = 0; i < pfi.Length; i++ ) {
			// The scan returns the first entry whose name matches, so with duplicate names later
			// entries are never returned.
			if( sKey == pfi[ i ].Name ) {
				return pfi[ i ].Data;
			}
		}
		return null;
	}
	/// <summary>
	/// データ取得(文字列へ変換)
	/// </summary>
	public string getDataToString( int nIndex, string sKey )
	{
		PackFileInfo[]	pfi = null;
		if( !isData( nIndex, sKey ) ) {
			return null;
		}
		
		pfi		= dictPack[ FILE_LIST[ nIndex ] ];
		for( int i = 0; i < pfi.Length; i++ ) {
			if( sKey == pfi[ i ].Name ) {
				// Entry bytes are decoded as UTF-8.
				return System.Text.Encoding.UTF8.GetString( pfi[ i ].Data );
			}
		}
		return null;
	}
	/// <summary>
	/// データ存在チェック
	/// </summary>
	public bool isData( int nIndex, string sKey )
	{
		PackFileInfo[]	pfi = null;
		if( (0 > nIndex) || (PACK_INVALID <= nIndex) ) {
			return false;
		}
		
		// A null or empty key, or a file not yet downloaded, yields false.
		if( string.IsNullOrEmpty( sKey ) || !dictPack.ContainsKey( FILE_LIST[ nIndex ] ) ) {
			return false;
		}
		
		pfi		= dictPack[ FILE_LIST[ nIndex ] ];
		for( int i = 0; i < pfi.Length; i++ ) {
			if( sKey == pfi[ i ].Name ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// ダウンロードを開始
	/// </summary>
	private void startDownload()
	{
		// A failure to start sets ERROR and also sets bIsDownloaded, so a new download() is
		// accepted afterwards.
		if( !downloader.download( FILE_LIST[ nIndex ]  ) ) {
			DebugUtil.LogError( "Pack File ダウンロード開始エラー" );
			ePhase = E_PHASE.ERROR;
			bIsDownloaded = true;
		} else {
			ePhase = E_PHASE.WAIT_DOWNLOAD;
		}
	}

	/// <summary>
	/// エラーウィンドウ表示
	/// </summary>
	private void showErrorWin( int nMessageId, int nRequestId = -1 )
	{
		// Opens a message window with the given message id; nRequestId defaults to -1.
		MessageWindow.Param param = new MessageWindow.Param( nMessageId );
		param.nRequestId	= nRequestId;
		Singleton<WindowManager>.getInstance().generateWindow( WindowManager.E_WindowType.MESSAGE_WINDOW, param, true );
	}
}
