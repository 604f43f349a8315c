/*
 * Loads assets from Unity Resources and text data from PackFileManager, instantiates prefabs, and
 * frees memory through a ResourceUnloader component on a persistent GameObject. init() must run
 * first, because every unload call does nothing while unloader is null. Loads can register weak
 * references in omeList, which update() prunes each frame once the objects are collected. CSV and
 * JSON reads choose between Resources folders and the PACK_TEXT pack according to
 * Configure.bDummyData, and CSV text is split into rows and cells by parseCSV.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


/// <summary>
/// リソース読み込み管理クラス.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>, ISingleTon
{
	/// <summary>
	/// Holder for the ResourceUnloader component, created by init().
	/// </summary>
	GameObject				asyncObj;
	ResourceUnloader		unloader;

	List<ObjectMemoryInfo>	omeList	 = new List<ObjectMemoryInfo>();
	/// <summary>
	/// The PackFileManager singleton is fetched when ResourceManager is constructed.
	/// </summary>
	PackFileManager			pkMng	 = Singleton<PackFileManager>.getInstance ();
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void init()
	{
		// インスタンス生成
		asyncObj	= new GameObject( "asyncResUnloader" );
		unloader	= asyncObj.AddComponent<ResourceUnloader>();
		// Keeping the holder across scene loads keeps the unload coroutine's host alive when
		// scenes change.
		UnityEngine.Object.DontDestroyOnLoad( asyncObj );
	}

	public override void update()
	{
		checkAliveObject();
	}

	//-----------------------
	// 低優先度
	//-----------------------

	/// <summary>
	/// メモリチェック.
	/// </summary>
	public void checkAliveObject()
	{
		// 削除可能なものの破棄
		omeList.RemoveAll(
			delegate( ObjectMemoryInfo info )
			{
				// Entries whose weak target has been collected are dropped.
				return !info.isAlive();
			}
		);
	}

	/// <summary>
	/// リソース読み込み（パス指定）.
	/// </summary>
	public UnityEngine.Object loadResources( string sFileName, bool bOme = false )
	{
		UnityEngine.Object	oOriginal		= null;

		// 読み込み
		oOriginal = Resources.Load( sFileName, typeof(UnityEngine.Object) );
		
		// Resources.Load gives null when nothing exists at the path, and nothing is registered in
		// that case.
		if( null == oOriginal ) {
			return null;
		}
		
		// 作成したものをリストに入れる
		if( true == bOme ) {
			// The weak reference lets the tracked asset still be collected.
			omeList.Add( new ObjectMemoryInfo( sFileName, new System.WeakReference( oOriginal ) ) );
		}
		return oOriginal;
	}

	/// <summary>
	/// リソース全読み込み.
	/// </summary>
	public UnityEngine.Object[] loadAllResources<T>( string sFileName, bool bOme = false )
	{
		UnityEngine.Object[]	oOriginal		= null;
		
		// 読み込み
		oOriginal = Resources.LoadAll( sFileName, typeof(T) );
		
		// typeof(T) limits the loaded assets to that type.
		if( (null == oOriginal) ) {
			return null;
		}
		if( true == bOme ) {
			// 作成したものをリストに入れる
			for( int i = 0; i < oOriginal.Length; i++ ) {
				omeList.Add( new ObjectMemoryInfo(  sFileName, new System.WeakReference( oOriginal[ i ] ) ) );
			}
		}
		
		return oOriginal;
	}

	/// <summary>
	/// パスを指定してインスタンス生成を行う.
	/// </summary>
	public GameObject createObject( string sResPath )
	{
		// Objects loaded through this method are never registered in omeList.
		UnityEngine.Object	oOriginal	= loadResources( sResPath, false );
		GameObject			oPrefab	= null;
		
		if( null == oOriginal ) {
			return null;
		}
		
		oPrefab = createObject( oOriginal );
		if( null != oPrefab ) {
			// Renaming to the path replaces the "(Clone)" suffix Instantiate adds.
			oPrefab.name = sResPath;
		}
		
		return oPrefab;
	}

	/// <summary>
	/// 読み込んでいるオブジェクトからインスタンスを生成する.
	/// </summary>
	public GameObject createObject( UnityEngine.Object oOriginal )
	{
		GameObject		oPrefab	= null;
		
		if( null == oOriginal ) {
			return null;
		}
		
		// The as-cast gives null when the original is not a GameObject.
		oPrefab	= UnityEngine.Object.Instantiate( oOriginal ) as GameObject;
		
		if( null == oPrefab ) {
			return null;
		}
		
		return oPrefab;
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void destroyObject( GameObject oObject )
	{
		if( null == oObject ) {
			return;
		}
		// Unity defers the destruction to the end of the current frame.
		GameObject.Destroy( oObject );
	}

	/// <summary> 
	/// Load SE 
	/// </summary> 
	/// <param name="sFileName">File path.</param>
	public AudioClip loadAudioClip( string sFileName )
	{
		UnityEngine.Object	oOriginal		= null;
		AudioClip			oAudio			= null;

		// 読み込み
		oOriginal = loadResources( sFileName, false );
		if( null == oOriginal ) {
			return null;
		}
		// Null is returned when the asset at the path is not an AudioClip.
		oAudio	= oOriginal as AudioClip;
		if( null == oAudio ) {
			return null;
		}
				
		return oAudio;
	}

	//-----------------------
	// 高優先度
	//-----------------------
	/// <summary>
	/// 使用してないメモリの開放.
	/// </summary>
	public void cleanUp()
	{
		// ガベージコレクションを実行
		GC.Collect();
	
		// 不要アセットの開放
		unLoadAssets();
	}
	
	/// <summary>
	/// 不要アセットの開放.
	/// </summary>
	public void unLoadAssets()
	{
		// Before init() has run, this does nothing.
		if( null != unloader ) {
			// The unloader starts a new pass only when none is already running.
			unloader.unloadAssets();
		}
	}
	
	/// <summary>
	/// 不要アセットの開放.
	/// </summary>
	public void unLoadAsset( UnityEngine.Object oObject )
	{
		if( null != unloader ) {
			// Unloads just this asset; other assets stay loaded.
			unloader.execUnload( oObject );
		}
	}
	
	/// <summary>
	/// 不要アセット削除チェック.
	/// </summary>
	public bool isExecUnload()
	{
		if( null == unloader ) {
			return false;
		}
		// Before init() this reports false.
		return unloader.isExecUnload();
	}
	
	/// <summary>
	/// 不要アセット削除完了チェック.
	/// </summary>
	public bool isUnloadComplete()
	{
		if( null == unloader ) {
			return false;
		}
		// Stays true after a pass finishes until the next pass starts.
		return unloader.isComplete();
	}

	/// <summary>
	/// Load Texture 
	/// </summary> 
	/// <param name="sResPath">File path.</param>
	public Texture loadTexture( string sResPath )
	{
		UnityEngine.Object	oOriginal		= null;
		Texture				oTexture		= null;

		// 読み込み
		oOriginal = loadResources( sResPath, false );
		if( null == oOriginal ) {
			return null;
		}
		oTexture	= oOriginal as Texture;
		if( null == oTexture ) {
			return null;
		}
				
		return oTexture;
	}

	/// <summary>
	/// Csv読み込み.
	/// </summary>
	/// <returns>The file csv.</returns>
	/// <param name="sFileName">File path.</param>
	public List<List<string>> loadFileCsv( string sFileName )
	{
		Configure	conf	= AccessInstance<Configure>.getComponent();
		
		// With bDummyData set, the file comes from Resources/Csv; otherwise the entry "name.csv"
		// is read from the pack.
		if(  true == conf.bDummyData ) {
			return loadFileCsvApp(  sFileName );
		}
		return  loadFileCsvResource(  sFileName );
	}
	public List<List<string>> loadFileCsvResource( string sName )
	{	
		// Pack entry names include the extension, while the Resources path below does not.
		string	sFileName	= sName + ".csv";
		
		if ( false == pkMng.isData (PackFileManager.PACK_TEXT, sFileName) ) {
			DebugUtil.LogError("Not Found Csv Data:" + sFileName );
			return null;
		}
		return  parseCSV( pkMng.getDataToString( PackFileManager.PACK_TEXT, sFileName ) );
	}
	public List<List<string>> loadFileCsvApp( string sFileName )
	{
		// Resources paths are written without a file extension.
		string				sPath			= "Csv/" + sFileName;		// パス指定
		System.Object		oOriginal		= null;
		TextAsset			oCsv			= null;
		string				sCsvTxt			= null;
			
		// 読み込み
		oOriginal		= loadResources( sPath, false );
		if( null == oOriginal ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}
		oCsv = oOriginal as TextAsset;
		if( null == oCsv ) {
			Debug.LogError( "TextAsset Cast Fail:"  + sPath );
			Debug.Break();
			return null;
		}
		// The text is copied out before the asset is unloaded.
		sCsvTxt			= oCsv.text;
		
		// 開放処理
		unLoadAsset( oCsv );
		oCsv			= null;
				
		return parseCSV( sCsvTxt );
	}
	
	/// <summary>
	/// CSVを解析して二次元配列化する.
	/// </summary>
	private List<List<string>> parseCSV( string sData )
	{
		List<List<string>>		uTable = new List<List<string>>();
		string[]				sLines;					// CSVファイルを行に分割
		
		// 行ごとに分解
		sLines	= sData.Split ('\n');
		// Splitting only on '\n' leaves any '\r' at the end of each row's last cell, and commas
		// inside quoted fields still split cells.
		for (int i = 0; i < sLines.Length; i++) {
			string[] sStrColumn = sLines[i].Split(',');	// 行をさらに「,」で分解
			List<string>	column = new List<string>();
			for (int j = 0; j < sStrColumn.Length; j++) {
				column.Add(sStrColumn[j]);				// 数値データを入れる
			}
			uTable.Add( column );
		}
		
		// 最後の行が改行つきだと, ひとつ余分なデータが生成される対応
		if( (1 == uTable[ uTable.Count - 1 ].Count) && (string.Empty == uTable[ uTable.Count - 1 ][ 0 ]) ) {
			// For input "a,b\n" the split gives rows "a,b" and "", and the last row, a single
			// empty cell, is dropped here.
			uTable.RemoveAt( uTable.Count - 1 );
		}
		
		return uTable;
	}


	/// <summary>
	/// Json読み込み.
	/// </summary>
	/// <returns>The file json.</returns>
	/// <param name="sFileName">File path.</param>
	public string loadFileJson( string sFileName )
	{
		Configure	conf	= AccessInstance<Configure>.getComponent();
		
		// Same source switch as loadFileCsv(): Resources/Json with bDummyData, otherwise
		// "name.json" from the pack.
		if(  true == conf.bDummyData ) {
			return loadFileJsonApp(  sFileName );
		}
		return  loadFileJsonResource(  sFileName );
	}
	public string loadFileJsonApp( string sFileName )
	{
		string				sPath			= "Json/" + sFileName;		// パス指定
		System.Object		oOriginal		= null;
		TextAsset			oJson			= null;
		string				sJsonTxt		= null;

		// 読み込み
		oOriginal		= loadResources( sPath, false );
		// An as-cast on null gives null, so casting before the null check is harmless.
		oJson			= oOriginal as TextAsset;
		if( null == oOriginal ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}
		if( null == oJson ) {
			Debug.LogError( "TextAsset Cast Fail:"  + sPath );
			Debug.Break();
			return null;
		}
		sJsonTxt		= oJson.text;
		
		// 開放処理
		unLoadAsset( oJson );
		oJson			= null;
				
		return sJsonTxt;
	}
	public string loadFileJsonResource( string sName )
	{
		string	sFileName	= sName + ".json";

		// Null is returned and an error is logged when the pack has no such entry.
		if ((null == pkMng) || (false == pkMng.isData (PackFileManager.PACK_TEXT, sFileName) ) ) {
			DebugUtil.LogError("Not Found Json Data:" + sFileName );
			return null;
		}
		return pkMng.getDataToString( PackFileManager.PACK_TEXT, sFileName );
	}

	/// <summary>
	/// Localizeファイル読み込み.
	/// </summary>
	/// <returns>The localize file.</returns>
	/// <param name="sFileName">File name.</param>
	public TextAsset loadLocalizeFile( string sFileName )
	{
		string				sPath			= "Localization/" + sFileName;		// パス指定
		System.Object		oOriginal		= null;
		TextAsset			oJson			= null;
		
		// 読み込み
		oOriginal		= loadResources( sPath, false );
		oJson			= oOriginal as TextAsset;
		if( null == oOriginal ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}
		if( null == oJson ) {
			Debug.LogError( "TextAsset Cast Fail:"  + sPath );
			Debug.Break();
			return null;
		}
		// The asset is returned without being unloaded, unlike the CSV and JSON loaders, so it
		// stays loaded after this call.
		return oJson;
	}

	/// <summary>
	/// プレハブ生成.
	/// </summary>
	/// <param name="sResPath">File path.</param>
	public GameObject createPrefab( string sResPath )
	{
		string				sPath			= "Prefabs/" + sResPath;	// パス指定
		System.Object		oOriginal		= null;
		GameObject			oPrefab			= null;
		
		oOriginal		= loadResources( sPath, false );
		if( null == oOriginal ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}
		// A loaded asset that is not a GameObject ends up here as "unknown error".
		oPrefab	= createObject( (UnityEngine.Object) oOriginal );
		if( null == oPrefab ) {
			Debug.LogError( "unknown error:"  + sPath );
			Debug.Break();
			return null;
		}
			
		return oPrefab;
	}
	
	/// <summary>
	/// フォントデータ生成.
	/// </summary>
	/// <param name="sResPath">File path.</param>
	public UIFont loadFont( string sResPath )
	{
		string				sPath			= "Font/" + sResPath;		// パス指定
		System.Object		oOriginal		= null;
		GameObject			oPrefab			= null;
		UIFont				uiFont			= null;
		
		oOriginal		= loadResources( sPath, false );
		if( null == oOriginal ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}

		// The font is expected as a prefab GameObject that carries a UIFont component.
		oPrefab	= oOriginal as GameObject;
		if( null == oPrefab ) {
			Debug.LogError( "unknown error:"  + sPath );
			Debug.Break();
			return null;
		}
		
		uiFont	= oPrefab.GetComponent<UIFont>();
		if( null == uiFont ) {
			Debug.LogError( "font not found:"  + sPath );
			Debug.Break();
			return null;
		}

		return uiFont;
	}

	/// <summary>
	/// アトラスデータ生成.
	/// </summary>
	/// <param name="sResPath">File path.</param>
	public UIAtlas loadAtlas( string sResPath )
	{
		string				sPath			= "Prefabs/Atlas/" + sResPath;		// パス指定
		GameObject			oPrefab			= null;
		UIAtlas				uiAtlas			= null;

		// A missing path and an asset that is not a GameObject both give null here and are both
		// reported as not found.
		oPrefab	= loadResources( sPath, false ) as GameObject;
		if( null == oPrefab ) {
			Debug.LogError( "file not found:"  + sPath );
			Debug.Break();
			return null;
		}
		
		uiAtlas	= oPrefab.GetComponent<UIAtlas>();
		if( null == uiAtlas ) {
			Debug.LogError( "atlas not found:"  + sPath );
			Debug.Break();
			return null;
		}

		return uiAtlas;
	}

	/// <summary>
	/// シーンプレハブ生成.
	/// </summary>
	/// <param name="sFileName">File name.</param>
	public GameObject createScenePrefab( string sFileName )
	{
		string				sPath			= "Scene/" + sFileName;		// パス指定
		System.Object		oOriginal		= null;
		GameObject			oPrefab			= null;
		
		oOriginal		= loadResources( sPath, false );
		// createObject() returns null for a null original, so a missing scene prefab makes this
		// return null without logging.
		oPrefab			= createObject( (UnityEngine.Object) oOriginal );

		return oPrefab;
	}

	/// <summary> 
	/// Texture全管理オブジェクト削除
	/// </summary> 
	public void unLoadAssetsTexture()
	{
		// FindObjectsOfTypeAll also returns textures that are loaded but not used by any scene
		// object.
		Texture2D[]		assets	= (Texture2D[])Resources.FindObjectsOfTypeAll(typeof(Texture2D));

		// "KN_" で始まるもの（すべてのアトラス）
		foreach(Texture2D n in assets)
		{
			// The ^ anchor matches only names that start with the prefix.
			if( Regex.IsMatch( n.name, "^KN_" ) ) {
				// KN_00 はバックグラウンドのアトラスのため除く
				if( Regex.IsMatch( n.name, "^KN_00" ) ) {
					// The KN_00 check also skips any name that merely begins with "KN_00".
					continue;
				}
				// 除いた以外は開放
				Singleton<ResourceManager>.getInstance().unLoadAsset( n );
			}
		}
	}

}
