using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Local settings and the local account, kept on the device.
/// The account and the settings are two files in the Documents folder (PlayerPrefs keys on the
/// web players), each written by DataCache: header "KN\0\1", then the BinaryFormatter SaveData.
/// </summary>
public class SystemData : DataCache
{
	/// <summary>
	/// "No id" marker (message and request ids).
	/// </summary>
	public const int INVALID_ID = -1;

	/// <summary>
	/// Text the data files use for "no value".
	/// </summary>
	public const string NONE_STR = "None";

	private const string ACCOUNT_FILE = "SystemAccount.dat";
	private const string STATE_FILE = "SystemState.dat";

	/// <summary>
	/// Settings: 1 = on / accepted, 0 = off / not yet.
	/// </summary>
	[Serializable]
	public class StateData
	{
		public int nBgmFlag = 1;
		public int nSeFlag = 1;
		public int nLicenseFlag = 0;
	}

	[Serializable]
	private class AccountData
	{
		public uint nUserId;
		public string sPassword = string.Empty;
	}

	private static StateData stateData = new StateData();
	private static AccountData account = new AccountData();

	/// <summary>
	/// Stored account user id (0 = none).
	/// </summary>
	public static uint GameUserID
	{
		get { return account.nUserId; }
	}

	public static string GameAccountPassword
	{
		get { return account.sPassword; }
	}

	/// <summary>
	/// Contact code of the account for the support desk: the user id and a check part made from
	/// the password, so the code proves the account without showing the password
	/// (createNoUserContactCode() while no account is set).
	/// </summary>
	public static string ContactCode
	{
		get
		{
			if( account.nUserId == 0 ) return createNoUserContactCode();

			using( MD5 md5 = MD5.Create() )
			{
				byte[] hash = md5.ComputeHash( Encoding.UTF8.GetBytes( account.nUserId + ":" + account.sPassword ) );
				return account.nUserId.ToString( "D10" ) + "-" + BitConverter.ToString( hash, 0, 3 ).Replace( "-", "" );
			}
		}
	}

	/// <summary>
	/// Contact code while there is no account yet: the time it was made.
	/// </summary>
	public static string createNoUserContactCode()
	{
		return "N" + DateTime.Now.ToString( "yyyyMMddHHmmss" );
	}

	/// <summary>
	/// Reads the saved account. False when none is saved, or when userId is not 0 and differs
	/// from the saved one (then the in-memory account is left as it is).
	/// </summary>
	public static bool loadAccount( uint userId )
	{
		AccountData data = load( ACCOUNT_FILE ) as AccountData;
		if( data == null || data.nUserId == 0 ) return false;
		if( userId != 0 && data.nUserId != userId ) return false;

		account = data;
		return true;
	}

	public static void setAccountData( uint userId, string password )
	{
		account = new AccountData();
		account.nUserId = userId;
		account.sPassword = password;
	}

	public static void saveAccount()
	{
		save( ACCOUNT_FILE, account );
	}

	/// <summary>
	/// Reads the settings; false (defaults kept) when none are saved.
	/// </summary>
	public static bool loadState()
	{
		StateData data = load( STATE_FILE ) as StateData;
		if( data == null ) return false;

		stateData = data;
		return true;
	}

	public static void saveState()
	{
		save( STATE_FILE, stateData );
	}

	/// <summary>
	/// The live settings (change them, then saveState()).
	/// </summary>
	public static StateData getStateData()
	{
		return stateData;
	}

	private static void save( string fileName, object data )
	{
		bool bRtn = isUsePlayerPrefs()
			? dataSaveForPlayerPrefs( fileName, VersionData.Version, data )
			: dataSave( fileName, VersionData.Version, data, E_TargetDir.DOCUMENT );
		if( !bRtn )
		{
			DebugUtil.LogError( "SystemData: save failed {0}", fileName );
		}
	}

	private static object load( string fileName )
	{
		SaveData saveData = isUsePlayerPrefs() ? dataLoadForPlayerPrefs( fileName ) : dataLoad( fileName, E_TargetDir.DOCUMENT );
		if( saveData == null || saveData.nData == null ) return null;

		return deserialize( saveData.nData );
	}
}
