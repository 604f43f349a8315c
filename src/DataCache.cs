/*
 * Persists objects through a two-layer BinaryFormatter format. The object is serialized, wrapped
 * with a version string in SaveData, and serialized again. For files, the result is prefixed with
 * a 4-byte header and written through FileManager and FileHandle into the directory chosen by
 * E_TargetDir. For PlayerPrefs, which isUsePlayerPrefs selects on web platforms, the result is
 * stored as Base64 under the file name with no header. Loading reverses this as far as SaveData,
 * leaving the payload in nData as serialized bytes; helpers also delete, move and test files using
 * the same directory choice.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// 永続データ保存系 抽象クラス
/// </summary>
public abstract class DataCache
{
	protected DataCache() {}

	public enum E_TargetDir
	{
		DOCUMENT = 0,
		TEMP,
		LIB_CACHES,
	}

	protected const int HEADER_SIZE = 4;
	/// <summary>
	/// Magic bytes written before every saved file and compared byte by byte on load; files that do
	/// not start with them are rejected.
	/// </summary>
	protected static readonly byte[] HEADER_STR = { (byte)'K', (byte)'N', 0x00, 0x01 };

	[Serializable]
	protected class SaveData
	{
		public string version = string.Empty;
		/// <summary>
		/// Holds the inner object's serialized bytes; the loaders here return SaveData with this
		/// payload still serialized.
		/// </summary>
		public byte[] nData = null;
	}

	/// <summary>
	/// Returns null instead of throwing when serialization fails, e.g. for an object graph
	/// containing a type not marked [Serializable]; callers test for null.
	/// </summary>
	protected static byte[] serialize( object obj )
	{
		var sr = new BinaryFormatter();

		using( var ms = new MemoryStream() )
		{
			byte[] nByte = null;
			try
			{
				sr.Serialize( ms, obj );
				nByte = ms.ToArray();
			}
			catch( Exception e )
			{
				Debug.LogWarning( "DataCache: " + e.ToString() );
			}

			return nByte;
		}
	}

	/// <summary>
	/// Returns null on any deserialization failure, which dataLoad's "as SaveData" cast passes
	/// through as null.
	/// </summary>
	protected static object deserialize( byte[] data )
	{
		var sr = new BinaryFormatter();
		object obj = null;

		using( var ms = new MemoryStream( data ) )
		{
			try
			{
				obj = sr.Deserialize( ms );
			}
			catch( Exception e )
			{
				Debug.LogWarning( "DataCache: " + e.ToString() );
			}

			return obj;
		}
	}

	/// <summary>
	/// Copies the stream's whole contents into a new stream, so deserialization starts at offset 0
	/// whatever the current position of data.
	/// </summary>
	protected static object deserialize( MemoryStream data )
	{
		var sr = new BinaryFormatter();
		object obj = null;

		using( var ms = new MemoryStream( data.ToArray() ) )
		{
			try
			{
				obj = sr.Deserialize( ms );
			}
			catch( Exception e )
			{
				Debug.LogWarning( "DataCache: " + e.ToString() );
			}

			return obj;
		}
	}

	/// <summary>
	/// データのセーブ
	/// </summary>
	protected static bool dataSave( string fileName, string version, object data, E_TargetDir dir )
	{
		// Null here means the object could not be serialized, and nothing is written.
		var wdata = serialize( data );
		if( wdata == null ) return false;

		SaveData saveData = new SaveData();
		saveData.version = version;
		saveData.nData = wdata;

		// The second pass wraps payload and version together; this is the byte sequence stored
		// after the header.
		wdata = serialize( saveData );
		var bRtn = binarySave( fileName, wdata, dir );

		wdata = null;
		saveData = null;

		return bRtn;
	}

	protected static bool dataSaveForPlayerPrefs( string fileName, string version, object data )
	{
		Configure config = AccessInstance<Configure>.getComponent();

		var wdata = serialize( data );
		if( wdata == null ) return false;

		SaveData saveData = new SaveData();
		saveData.version = version;
		saveData.nData = wdata;

		wdata = serialize( saveData );
		// PlayerPrefs stores only strings, so the bytes are Base64-encoded; dataLoadForPlayerPrefs
		// decodes them under the same key.
		string s_wdata = Convert.ToBase64String( wdata );
		PlayerPrefs.SetString( fileName, s_wdata );

		return true;
	}

	/// <summary>
	/// バイナリデータのセーブ
	/// </summary>
	protected static bool binarySave( string fileName, byte[] data, E_TargetDir dir )
	{
		FileManager fileMgr = Singleton<FileManager>.getInstance();
		FileHandle fh = null;
		switch( dir )
		{
		case E_TargetDir.DOCUMENT  : fh = fileMgr.openDoc( fileName );    break;
		case E_TargetDir.TEMP      : fh = fileMgr.openTemp( fileName );   break;
		case E_TargetDir.LIB_CACHES: fh = fileMgr.openCaches( fileName ); break;
		}
		if( fh == null ) return false;

		// An existing file is not opened here; the first write opens it lazily with OpenWrite,
		// positioned at its start.
		if( !fh.Exists )
		{
			fh.create();
			fh.open( FileHandle.E_AccessMode.WRITE );
		}

		// byte[] の配列を持っていくとき Clone しといて
		var wdata = data.Clone() as byte[];
		if( wdata == null ) return false;

		fh.write( HEADER_STR );
		fh.write( wdata );

		// Truncates at the current position so a shorter save leaves no stale bytes; e.g. an old
		// 100-byte file rewritten with 4 + 60 bytes ends at 64.
		fh.endOfFile();
		fh.close();

		wdata = null;

		return true;
	}

	/// <summary>
	/// limitSize is in bytes, counts the header, and is ignored when 0. Returns null when the file
	/// is missing, too large, has a bad header or cannot be deserialized.
	/// </summary>
	protected static SaveData dataLoad( string fileName,  E_TargetDir dir, int limitSize = 0 )
	{
		bool fileExists;
		var rdata = binaryLoad( fileName, dir, out fileExists, limitSize );
		SaveData rtnData = null;

		if( rdata == null ) return null;

		rtnData = deserialize( rdata ) as SaveData;
		return rtnData;
	}

	protected static SaveData dataLoadForPlayerPrefs( string fileName )
	{
		string rdata = PlayerPrefs.GetString( fileName );
		if( string.IsNullOrEmpty( rdata ) )
		{
			DebugUtil.LogWarning( "data not found" );
			return null;
		}

		SaveData rtnData = null;

		// Convert.FromBase64String throws FormatException if the stored string is not Base64.
		byte[] backItUp = Convert.FromBase64String( rdata );
		rtnData = deserialize( backItUp ) as SaveData;

		return rtnData;
	}

	/// <summary>
	/// バイナリデータのロード
	/// </summary>
	protected static byte[] binaryLoad( string fileName, E_TargetDir dir, out bool fileExists, int limitSize = 0 )
	{
		FileManager fileMgr = Singleton<FileManager>.getInstance();
		FileHandle fh = null;
		switch( dir )
		{
		case E_TargetDir.DOCUMENT  : fh = fileMgr.openDoc( fileName );    break;
		case E_TargetDir.TEMP      : fh = fileMgr.openTemp( fileName );   break;
		case E_TargetDir.LIB_CACHES: fh = fileMgr.openCaches( fileName ); break;
		}

		if( fh == null )
		{
			fileExists = false;
			return null;
		}

		// fileExists lets callers tell a missing file apart from a file that exists but was
		// rejected.
		fileExists = fh.Exists;
		byte[] data = null;
		if( fh.Exists )
		{
			// With limitSize 1024, a 2000-byte file returns null and a 900-byte file proceeds.
			if( 0 < limitSize && limitSize < fh.FileSize )
			{
				DebugUtil.LogError( "DataCache:{0} size over. [ {1} / {2} byte ]", fileName, fh.FileSize, limitSize );
				fh.close();
				return null;
			}

			fh.open( FileHandle.E_AccessMode.READ );

			// まずヘッダ
			var wdata = fh.read( 0, HEADER_SIZE );
			for( int i = 0; i < HEADER_STR.Length; i += 1 )
			{
				if( HEADER_STR[ i ] != wdata[ i ] )
				{
					DebugUtil.LogWarning( "Invalid Header String" );
					return null;
				}
			}

			// The header read left the stream at position 4, and read with offset 0 does not seek.
			// So this reads the remaining FileSize - 4 bytes, e.g. 64 - 4 = 60 payload bytes.
			int rsize = (int)fh.FileSize - HEADER_SIZE;
			data = fh.read( 0, rsize );
		}

		fh.close();
		return data;
	}

	/// <summary>
	/// データの削除
	/// </summary>
	protected static bool deleteFile( string fileName, E_TargetDir dir )
	{
		FileManager fileMgr = Singleton<FileManager>.getInstance();
		FileHandle fh = null;
		switch( dir )
		{
		case E_TargetDir.DOCUMENT  : fh = fileMgr.openDoc( fileName );   break;
		case E_TargetDir.TEMP      : fh = fileMgr.openTemp( fileName );  break;
		case E_TargetDir.LIB_CACHES: fh = fileMgr.openCaches( fileName); break;
		}

		bool bRtn = false;
		if( fh != null && fh.Exists )
		{
			bRtn = fh.remove();
		}

		return bRtn;
	}

	/// <summary>
	/// データの移動
	/// </summary>
	protected static bool moveFile( string fileName, E_TargetDir fromDir, E_TargetDir toDir, bool isOverWrite = false )
	{
		FileManager fileMgr = Singleton<FileManager>.getInstance();
		FileHandle fromFH = null, toFH = null;

		bool bRtn = false;

		switch( fromDir )
		{
		case E_TargetDir.DOCUMENT  : fromFH = fileMgr.openDoc( fileName );   break;
		case E_TargetDir.TEMP      : fromFH = fileMgr.openTemp( fileName );   break;
		case E_TargetDir.LIB_CACHES: fromFH = fileMgr.openCaches( fileName); break;
		}

		switch( toDir )
		{
		case E_TargetDir.DOCUMENT  : toFH = fileMgr.openDoc( fileName );   break;
		case E_TargetDir.TEMP      : toFH = fileMgr.openTemp( fileName );   break;
		case E_TargetDir.LIB_CACHES: toFH = fileMgr.openCaches( fileName); break;
		}

		// すでにファイルが存在する場合の処理
		if( toFH.Exists )
		{
			// With isOverWrite, an existing target is deleted first; without it, the move is
			// refused and false is returned.
			if( isOverWrite )
			{
				if( !toFH.remove() )
				{
					DebugUtil.LogError( "remove file failed : name = {0}", fileName );
					return false;
				}
			}
			else
			{
				DebugUtil.LogWarning( "file is already exists" );
				return false;
			}
		}

		if( fromFH != null && fromFH.Exists )
		{
			// The target path is taken before close, because close clears the handle's FileInfo
			// and FullPath would then be empty.
			var path = toFH.FullPath;
			toFH.close();

			bRtn = fromFH.moveAndRename( path );
		}

		return bRtn;
	}

	/// <summary>
	/// ファイルが存在するかを確認
	/// </summary>
	protected static bool existsFile( string filename, E_TargetDir dir )
	{
		FileManager fileMgr = Singleton<FileManager>.getInstance();
		FileHandle fh = null;
		switch( dir )
		{
		case E_TargetDir.DOCUMENT  : fh = fileMgr.openDoc( filename );   break;
		case E_TargetDir.TEMP      : fh = fileMgr.openTemp( filename );  break;
		case E_TargetDir.LIB_CACHES: fh = fileMgr.openCaches( filename); break;
		}

		bool bRtn = false;

		if( fh != null && fh.Exists )
		{
			bRtn = true;
		}

		return bRtn;
	}

	/// <summary>
	/// データの保存にPlayerPrefsを使うかどうか
	/// </summary>
	protected static bool isUsePlayerPrefs()
	{
		// Web player and WebGL builds use PlayerPrefs instead of the file system for saves.
		if( Application.platform == RuntimePlatform.WindowsWebPlayer ||
		    Application.platform == RuntimePlatform.OSXWebPlayer ||
		    Application.platform == RuntimePlatform.WebGLPlayer )
		{
			return true;
		}
		return false;
	}
}
