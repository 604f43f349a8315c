/// <summary>
/// Build flavour and application version, and the app version last run on the device
/// (file "VersionData.dat" in Documents, written by DataCache like SystemData).
/// </summary>
public class VersionData : DataCache
{
	/// <summary>
	/// Build flavours. TGS: trade-show demo; OPEN_BETA: no buying.
	/// </summary>
	public enum E_VER
	{
		RELEASE = 0,
		TGS,
		OPEN_BETA,
	}

	/// <summary>
	/// This build.
	/// </summary>
	private const E_VER BUILD_VER = E_VER.RELEASE;

	/// <summary>
	/// Application version, sent to the server as ver_value.
	/// </summary>
	public static readonly string AppVersion = "1.0.0";

	/// <summary>
	/// Release number; also the version written into the save data.
	/// </summary>
	public static readonly string Version = "1";

	private const string VERSION_FILE = "VersionData.dat";

	/// <summary>
	/// App version read from the device by commonLoad (null when there is none).
	/// </summary>
	private static string sBeforeAppVersion = null;

	public static bool IsVersion( E_VER ver )
	{
		return ver == BUILD_VER;
	}

	/// <summary>
	/// True on the first start after the app was updated.
	/// </summary>
	public static bool IsAppVersionUp
	{
		get { return sBeforeAppVersion != null && sBeforeAppVersion != AppVersion; }
	}

	/// <summary>
	/// Reads the app version stored on the device; false when there is none.
	/// </summary>
	public static bool commonLoad()
	{
		SaveData saveData = isUsePlayerPrefs() ? dataLoadForPlayerPrefs( VERSION_FILE ) : dataLoad( VERSION_FILE, E_TargetDir.DOCUMENT );
		if( saveData == null || saveData.nData == null ) return false;

		sBeforeAppVersion = deserialize( saveData.nData ) as string;
		return sBeforeAppVersion != null;
	}

	/// <summary>
	/// Stores this app version on the device.
	/// </summary>
	public static void commonSave()
	{
		bool bRtn = isUsePlayerPrefs()
			? dataSaveForPlayerPrefs( VERSION_FILE, Version, AppVersion )
			: dataSave( VERSION_FILE, Version, AppVersion, E_TargetDir.DOCUMENT );
		if( !bRtn )
		{
			DebugUtil.LogError( "VersionData: save failed" );
		}
	}

	/// <summary>
	/// After an update: the new app version becomes the stored one.
	/// </summary>
	public static void commonNewAppVerSave()
	{
		commonSave();
	}

	/// <summary>
	/// Forgets the previous app version read at start (IsAppVersionUp is false afterwards).
	/// </summary>
	public static void clearBeforeInfo()
	{
		sBeforeAppVersion = null;
	}
}
