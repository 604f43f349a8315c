// Stand-in for the studio's iOS native plug-in binding (native code, not part of this project): the
// app's Documents, tmp and Library folders, here under UnityEngine.Application.persistentDataPath.
// As on iOS, only the tmp path ends with "/".
using UnityEngine;

public static class GetDirectoryPathBinding
{
	public static string GetDocumentDirectory()
	{
		return Application.persistentDataPath + "/Documents";
	}

	public static string GetTemporaryDirectory()
	{
		return Application.persistentDataPath + "/tmp/";
	}

	public static string GetLibraryDirectory()
	{
		return Application.persistentDataPath + "/Library";
	}
}
