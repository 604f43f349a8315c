/*
 * Encrypts and decrypts data with RijndaelManaged, using key and block sizes held by the instance
 * (256 bits each by default). Text keys and IVs are turned into bytes with UTF-8. An IV string is
 * either generated from random characters or set directly. A generated IV can be padded with
 * random dummy text before and after it, so it can travel inside a larger string and be cut out
 * again with setIv. Overloads without an IV argument use the stored IV and return null until one
 * exists; every chain ends in encrypt or decrypt, with Base64 and UTF-8 conversion layered on top.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES暗号化/複合化
/// </summary>
public class CipherAES
{
	private const int KEY_SIZE = 256;
	private const int BLOCK_SIZE = 256;
	/// <summary>
	/// Every character is ASCII, so a random string of n characters encodes to exactly n UTF-8
	/// bytes; this lets a generated IV string serve directly as an IV of the block length.
	/// </summary>
	private const string RUNDOM_CHARS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789/+=";

	/// <summary>
	/// Random filler placed before and after the IV by getIvWithDummy; it is empty when the IV was
	/// set from a bare string.
	/// </summary>
	private string sPrefix;
	private string sSuffix;
	private string sIv;

	private int nKeySize = KEY_SIZE;
	private int nBlockSize = BLOCK_SIZE;

	public CipherAES()
	{
		nKeySize = KEY_SIZE;
		nBlockSize = BLOCK_SIZE;
	}

	/// <summary>
	/// Sizes are in bits and drive both the Rijndael settings and the IV length; the UTF-8 key
	/// passed later must be nKeySize / 8 bytes, e.g. 32 ASCII characters for 256 bits.
	/// </summary>
	public CipherAES( int nKeySize, int nBlockSize )
	{
		this.nKeySize = nKeySize;
		this.nBlockSize = nBlockSize;
	}

	public void generateIv( int nPreLength = 0, int nSufLength = 0 )
	{
		// ブロックサイズは Bit 指定なので nBlockSize / 8 が Byte数
		int blockLength = this.nBlockSize / 8;

		sPrefix = Utility.generateRundomString( RUNDOM_CHARS, nPreLength );
		// For the default 256-bit block this is 32 characters, matching the 32-byte IV that
		// Rijndael expects.
		sIv = Utility.generateRundomString( RUNDOM_CHARS, blockLength );
		sSuffix = Utility.generateRundomString( RUNDOM_CHARS, nSufLength );
	}

	public string getIv()
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogWarning( "not generate iv" );
			return null;
		}

		return sIv;
	}

	/// <summary>
	/// Example: after generateIv(3, 5) the result is 3 filler characters, then the 32-character IV,
	/// then 5 filler characters, 40 in all.
	/// </summary>
	public string getIvWithDummy()
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogWarning( "not generate iv" );
			return null;
		}

		return ( sPrefix + sIv + sSuffix );
	}

	/// <summary>
	/// Reverses getIvWithDummy: nIndex is where the padded IV starts inside sText, and nPrefix and
	/// nSuffix are the filler lengths. With nIndex 10, nPrefix 3 and a 256-bit block, the IV is
	/// characters 13 to 44 and the suffix starts at 45. Substring throws if sText is too short.
	/// </summary>
	public void setIv( string sText, int nIndex, int nPrefix, int nSuffix )
	{
		// ブロックサイズは Bit 指定なので nBlockSize / 8 が Byte数
		int blockLength = nBlockSize / 8;

		// 前後のダミーを排除
		sPrefix = sText.Substring( nIndex, nPrefix );
		sIv = sText.Substring( nIndex + nPrefix, blockLength );
		sSuffix = sText.Substring( nIndex + nPrefix + blockLength, nSuffix );
	}

	public void setIv( string sIv )
	{
		sPrefix = string.Empty;
		this.sIv = sIv;
		sSuffix = string.Empty;
	}

	public string encryptBase64( string sText, string sKey,
	                             PaddingMode padding, CipherMode mode )
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogError( "not generate IV" );
			return null;
		}

		// Delegates with the stored IV; the overload below shadows the field with its own sIv
		// argument.
		return encryptBase64( sText, sIv, sKey, padding, mode );
	}

	public string encryptBase64( string sText, string sIv, string sKey, 
	                             PaddingMode padding, CipherMode mode )
	{
		// Null or empty text, IV or key yields null rather than an exception; the byte[] overloads
		// have no such check.
		if( string.IsNullOrEmpty( sText ) || string.IsNullOrEmpty( sIv ) || string.IsNullOrEmpty( sKey ) )
		{
			return null;
		}

		byte[] bData = Encoding.UTF8.GetBytes( sText );

		return encryptBase64( bData, sIv, sKey, padding, mode );
	}

	public string encryptBase64( byte[] bData, string sKey, PaddingMode padding, CipherMode mode )
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogError( "not generate IV" );
			return null;
		}

		return encryptBase64( bData, sIv, sKey, padding, mode );
	}

	public string encryptBase64( byte[] bData, string sIv, string sKey, PaddingMode padding, CipherMode mode )
	{
		return Convert.ToBase64String( encrypt( bData, sIv, sKey, padding, mode ) );
	}

	public byte[] encrypt( string sText, string sIv, string sKey, PaddingMode padding, CipherMode mode )
	{
		return encrypt( Encoding.UTF8.GetBytes( sText ), sIv, sKey, padding, mode );
	}

	public byte[] encrypt( byte[] bData, string sIv, string sKey, PaddingMode padding, CipherMode mode )
	{
		// Rijindael インスタンスの生成
		RijndaelManaged Rijindael = new RijndaelManaged();

		// 暗号化オプションの設定
		Rijindael.Padding = padding;		// Padding:		データの埋め方			PaddingMode.None, Zeros, PKCS7, ANSIX923, ISO10126
		Rijindael.Mode = mode;				// Mode:		暗号化モードの指定		CipherMode.CBC, CTS, ECB, CFB, OFB
		Rijindael.KeySize = nKeySize;		// KeySize:		キーのサイズを指定		128 ～ 256 bit（ビット単位で指定）
		Rijindael.BlockSize = nBlockSize;	// BlockSize:	ブロックサイズの指定	128 ～ 256 bit（ビット単位で指定）

		// 暗号化及び、複合化に利用する共通キーを用意
		byte[]  byteKey = new byte[0];
		byte[]  byteIv = new byte[0];

		// The key and IV strings are used as raw UTF-8 bytes, not decoded. Their byte counts must
		// equal KeySize / 8 and BlockSize / 8, or CreateEncryptor rejects them.
		byteKey = System.Text.Encoding.UTF8.GetBytes( sKey );
		byteIv = System.Text.Encoding.UTF8.GetBytes( sIv );

		// Rijindael を利用して暗号化を実行する場合は、
		// CreateEncryptorメソッド（暗号化）、CreateDecryptor（複合）を利用
		System.Security.Cryptography.ICryptoTransform  encryptor = Rijindael.CreateEncryptor( byteKey, byteIv );

		// 暗号化を行うためのストリームを宣言
		MemoryStream mstStream = new MemoryStream();
		CryptoStream cptStream = new CryptoStream( mstStream , encryptor , CryptoStreamMode.Write );

		cptStream.Write( bData, 0, bData.Length );
		// FlushFinalBlock writes the last, padded block into the memory stream; reading mstStream
		// before this call would miss that block.
		cptStream.FlushFinalBlock();

		// 暗号化されたデータを取り出す.
		byte[]  bCryptData = mstStream.ToArray();

		return bCryptData;
	}

	public string decryptBase64ToString( string sText, string sKey, 
	                                     PaddingMode padding, CipherMode mode )
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogWarning( "not set iv" );
			return null;
		}

		// Uses the stored IV, so decryption must follow generateIv or setIv with the same IV that
		// was used for encryption.
		return decryptBase64ToString( sText, sIv, sKey, padding, mode );;
	}

	public string decryptBase64ToString( string sText, string sIv, string sKey, 
	                                     PaddingMode padding, CipherMode mode )
	{
		byte[] decReverce = null;
		if( string.IsNullOrEmpty( sText ) ) return null; // 空文字列や null の 場合は復号化しない

		decReverce = decryptBase64( sText, sIv, sKey, padding, mode );
		if( decReverce == null )
		{
			return null;
		}

		// Plaintext bytes are decoded as UTF-8, matching the encoding used by the string encrypt
		// overloads.
		return Encoding.UTF8.GetString( decReverce );
	}

	public byte[] decryptBase64( string sText, string sKey, PaddingMode padding, CipherMode mode )
	{
		if( string.IsNullOrEmpty( sIv ) )
		{
			DebugUtil.LogWarning( "not generate IV" );
			return null;
		}

		return decryptBase64( sText, sIv, sKey, padding, mode );
	}

	public byte[] decryptBase64( string sText, string sIv, string sKey, PaddingMode padding, CipherMode mode )
	{
		// Convert.FromBase64String throws FormatException on text that is not valid Base64; no
		// null is returned in that case.
		byte[] decReverce = decrypt( Convert.FromBase64String( sText ), sIv, sKey, padding, mode );;
		return decReverce;
	}

	public byte[] decrypt( byte[] bData, string sIv, string sKey, PaddingMode padding, CipherMode mode )
	{
		// Rijindael インスタンスの生成
		RijndaelManaged RijndaelCrypt = new RijndaelManaged();

		// 暗号化オプションの設定
		// 暗号化時と 同様に行います。
		RijndaelCrypt.Padding = padding;	// Padding:		データの埋め方			PaddingMode.None, Zeros, PKCS7, ANSIX923, ISO10126
		RijndaelCrypt.Mode = mode;			// Mode:		暗号化モードの指定		CipherMode.CBC, CTS, ECB, CFB, OFB
		RijndaelCrypt.KeySize = nKeySize;	// KeySize:		キーのサイズを指定		128 ～ 256 bit（ビット単位で指定）
		RijndaelCrypt.BlockSize = nBlockSize;//BlockSize	ブロックサイズの指定	128 ～ 256 bit（ビット単位で指定）

		// 復号化に利用する変数を宣言
		byte[] byteKey = new byte[0];
		byte[] byteIv = new byte[0];

		byteIv = System.Text.Encoding.UTF8.GetBytes( sIv );
		byteKey = System.Text.Encoding.UTF8.GetBytes( sKey );

		// 複号化の実施
		System.Security.Cryptography.ICryptoTransform decryptor = RijndaelCrypt.CreateDecryptor( byteKey, byteIv );

		// 復号処理を行う為のストリームを宣言
		byte[] byteDeCryptData = new byte[bData.Length];

		// The output buffer is sized to the ciphertext length. That is enough, because removing
		// padding never makes the plaintext longer than the ciphertext.
		MemoryStream msCrypt = new MemoryStream( bData );
		CryptoStream csDeCrypt = new CryptoStream( msCrypt , decryptor , CryptoStreamMode.Read );

		int nTotal = 0;
		int nRead;
		// Read may return fewer bytes than asked for, so this loops until it returns 0 and nTotal
		// ends as the plaintext length. Example: 64 ciphertext bytes under PKCS7 that decrypt to
		// 40 bytes leave nTotal at 40, and the array is trimmed from 64 to 40.
		while( ( nRead = csDeCrypt.Read( byteDeCryptData, nTotal, byteDeCryptData.Length - nTotal ) ) > 0 )
		{
			nTotal += nRead;
		}
		Array.Resize( ref byteDeCryptData, nTotal );

		// 複号化された文字列を取り出す
		return byteDeCryptData;
	}
}
