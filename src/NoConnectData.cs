using System.Security.Cryptography;

/// <summary>
/// Replies for the offline mode (SystemInstance.NO_CONNECT_MODE != 0): each request is answered
/// at once with response_code 0, in the reply layout ConnectMng.onSuccess reads
/// (9 dummy characters, 32 IV characters, 7 dummy characters, Base64 of the Rijndael-256 text).
/// </summary>
public static class NoConnectData
{
	public static string makeDummyData( int nReqNum )
	{
		DebugUtil.Log( "NoConnectData: dummy reply for request {0}", nReqNum );

		CipherAES cipher = new CipherAES();
		cipher.generateIv( 9, 7 );
		return cipher.getIvWithDummy() + cipher.encryptBase64( "[{\"response_code\":0}]", ConnectMng.AES_KEY_DEBUG, PaddingMode.Zeros, CipherMode.CBC );
	}
}
