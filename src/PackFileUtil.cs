/*
 * Turns encrypted package text into named file buffers. decryptToPFI passes the text to
 * CipherAES.setIv, cuts off the first 48 characters, and decrypts the rest with the key, zero
 * padding and CBC mode. The bytes then go to analysis. analysis reads a 4-byte table length and
 * parses a UTF-8 "name,size" table through analysisPackInfo. It then slices each file's bytes out
 * in table order. Each failure that is checked logs through DebugUtil and yields null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// パックファイル用ファイル情報
/// </summary>
public class PackFileInfo
{
	/// <summary>ファイル名</summary>
	private string				sName;
	/// <summary>データ</summary>
	private byte[]				sData;
	/// <summary>データバイト数</summary>
	private int					nByteSize;

	public PackFileInfo(){}
	/// <summary>
	/// bData must not be null, since its Length is read; ByteSize starts equal to the data length,
	/// but both setters can later change them independently.
	/// </summary>
	public PackFileInfo( string sName, byte[] bData ){
		this.sName = sName;
		sData = bData;
		nByteSize = bData.Length;
	}

	/// アクセサ
	public string				Name { get{ return sName; } set{ sName = value; } }
	public byte[]				Data { get{ return sData; } set{ sData = value; } }
	public int					ByteSize { get{ return nByteSize; } set{ nByteSize = value; } }
}



/// <summary>
/// パックファイルの解析に行ったり、暗号化解除してたり、ユーティリティいっぱい
/// </summary>
public class PackFileUtil
{
	/// <summary>
	/// Number of leading characters removed after setIv has seen the full text; input shorter than
	/// this makes Substring throw.
	/// </summary>
	private const int INIT_BECTOR_LENGTH = 48;
	private const int DISUSE_LENGTH_TOP = 9;
	private const int DISUSE_LENGTH_LAST = 7;
	private const string FILE_NAME = "SOBAD"; 
	/// <summary>暗号化時に使う鍵</summary>
	private const string AES_KEY = "XhPsQtTSObCxLUi10M1EX4LcRKa9Enz0";
	/// <summary>AES のパディングモード</summary>
	private const System.Security.Cryptography.PaddingMode AES_PAD = System.Security.Cryptography.PaddingMode.Zeros;
	/// <summary>AES / ブロック暗号化モード指定</summary>
	private const System.Security.Cryptography.CipherMode AES_MODE = System.Security.Cryptography.CipherMode.CBC;

	#region 内部パラメータ
	/// <summary>
	/// Byte length of the Int32 at the start of the decrypted buffer that gives the size of the
	/// file table.
	/// </summary>
	private static int HEAD_SIZE								= 4;		// 4byte
	#endregion


	#region public メソッド
	public static PackFileInfo[] decryptToPFI( string sText )
	{
		PackFileInfo[] pfis				= null;
		byte[] bData					= null;
		CipherAES cAes					= new CipherAES();

		// 初期ベクトルを設定するのに入力データ数の合計が必要だから先に計算 + 設定
		if( string.IsNullOrEmpty( sText ) ){
			DebugUtil.LogError( "データがありません。" );
			return null;
		}
		// setIv receives the whole text, so it must run before the Substring below removes the
		// prefix.
		cAes.setIv( sText, 0, DISUSE_LENGTH_TOP, DISUSE_LENGTH_LAST );
		sText							= sText.Substring( INIT_BECTOR_LENGTH );
		// 複合化
		bData							= cAes.decryptBase64( sText, AES_KEY, AES_PAD, AES_MODE );
		if( bData == null ){
			DebugUtil.LogError( "複合化に失敗しました。" );
			return null;
		}
		// バッファーを解析(バッファーから各ファイル情報構造体作成)
		pfis							= analysis( bData );
		// An empty table counts as failure here, although analysis itself returns an empty array
		// for it.
		if( pfis == null || 0 >= pfis.Length ){
			DebugUtil.LogError( "解析に失敗しました。" );
			return null;
		}

		return pfis;
	}
	#endregion


	#region 内部メソッド
	/// <summary>
	/// バッファーを解析して []PackFileInfo に入れて返す
	/// </summary>
	/// <param name="bData"></param>
	/// <returns></returns>
	private static PackFileInfo[] analysisPackInfo( byte[] bData )
	{
		string sConv					= null;
		string[] sSplits				= null;
		string[] sNameSize				= null;
		List<PackFileInfo> pfis			= new List<PackFileInfo>();
		PackFileInfo pfi				= null;
		int nSize						= 0;

		// [ ファイル名1,サイズ1\nファイル名2,サイズ2\n]
		sConv							= System.Text.Encoding.UTF8.GetString( bData );
		// A table ending in '\n' leaves an empty last entry after the split; that entry is skipped
		// below.
		sSplits							= sConv.Split( '\n' );
		for( int i = 0; i < sSplits.Length; i++ ){
			// Only the first two comma fields are used, so for a line such as "a,b,5" the size
			// field is "b" and the parse fails.
			sNameSize					= sSplits[ i ].Split( ',' );
			if( 0 >= sSplits[ i ].Length ){	// 末尾のは無視
				continue;
			}
			// サイズが2未満の配列だったら異常
			if( sNameSize == null || 2 > sNameSize.Length ){		
				DebugUtil.LogError( "読み込んだデータに異常があります。(データ数の異常) " + sSplits[ i ] );
				return null;
			}
			pfi							= new PackFileInfo();
			pfi.Name					= sNameSize[ 0 ];
			// A non-numeric or out-of-range size aborts the whole table rather than skipping one
			// entry.
			if( !int.TryParse( sNameSize[ 1 ], out nSize ) ){
				DebugUtil.LogError( "読み込んだデータに異常があります。(パース失敗) " + nSize );
				return null;
			}
			pfi.ByteSize				= nSize;
			pfis.Add( pfi );
		}

		return pfis.ToArray();
	}

	/// <summary>
	/// バッファーからファイル情報構造体作成
	/// </summary>
	/// <param name="bData"></param>
	/// <returns></returns>
	private static PackFileInfo[] analysis( byte[] bData )
	{
		int nAddress					= 0;
		int nInfoSize					= 0;
		byte[] bCopy					= null;
		PackFileInfo[] pfis				= null;

		// バッファーが空なら中止
		if( bData == null || 0 >= bData.Length ){
			return null;
		}

		if( HEAD_SIZE > bData.Length ){
			DebugUtil.LogError( "読み込んだデータに異常があります。(ヘッダーサイズ不足)" );
			return null;
		}

		// 情報データバイト数(何バイトか)
		nInfoSize						= BitConverter.ToInt32( bData, 0 );
		nAddress						+= HEAD_SIZE;
		// Checking against the remaining length rejects negative or oversized table sizes before
		// BlockCopy, without computing nAddress + nInfoSize, which could overflow.
		if( 0 > nInfoSize || nInfoSize > bData.Length - nAddress ){
			DebugUtil.LogError( "読み込んだデータに異常があります。(情報データサイズ異常) " + nInfoSize );
			return null;
		}
		// ファイル情報取得
		bCopy							= new byte[ nInfoSize ];
		System.Buffer.BlockCopy( bData, HEAD_SIZE, bCopy, 0, nInfoSize );
		nAddress						+= nInfoSize;
		// ファイル情報解析
		pfis							= analysisPackInfo( bCopy );
		if( pfis == null ){
			return null;
		}
		// ファイルデータ取得
		for( int i = 0; i < pfis.Length; i++ ){
			// Each file must fit into what is left after the files before it; bytes after the last
			// listed file, such as trailing zero bytes from decryption, are ignored.
			if( 0 > pfis[ i ].ByteSize || pfis[ i ].ByteSize > bData.Length - nAddress ){
				DebugUtil.LogError( "読み込んだデータに異常があります。(ファイルサイズ異常) " + pfis[ i ].Name );
				return null;
			}
			bCopy						= new byte[ pfis[ i ].ByteSize ];
			System.Buffer.BlockCopy( bData, nAddress, bCopy, 0, pfis[ i ].ByteSize );
			pfis[ i ].Data				= bCopy;
			nAddress					+= pfis[ i ].ByteSize;
		}

		return pfis;
	}
	#endregion
}
