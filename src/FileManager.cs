using System.IO;

#if !UNITY_WEBPLAYER
using UnityEngine;
#endif

public class FileManager : Singleton<FileManager>, ISingleTon
{
    private string documentPath;
    private string temporaryPath;
    private string libraryPath;

    public FileManager()
        : base()
    {
    }

    public override void init()
    {
        documentPath = GetDocumentsPath();
        temporaryPath = GetTempPath();
        libraryPath = GetLibraryPath();


        createSaveDirectory();
    }

    private static string GetiPhoneAppPath()
    {
        string iPhoneRootPath = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.Length - 5);
        iPhoneRootPath = iPhoneRootPath.Substring(0, iPhoneRootPath.LastIndexOf('/'));
        return iPhoneRootPath;
    }

    private static string GetEditorRootPath()
    {
        string rootPath = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.Length - 7);
        return rootPath + "/SandBox";
    }

    private static string GetDocumentsPath()
    {
        string strPath = string.Empty;

        const string DOCUMENT_PATH = "/Documents/";
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            strPath = GetDirectoryPathBinding.GetDocumentDirectory() + "/";
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            strPath = UnityEngine.Application.persistentDataPath + DOCUMENT_PATH;
        }
        else
        {
            strPath = GetEditorRootPath() + DOCUMENT_PATH;
        }

        return strPath;
    }

    private static string GetTempPath()
    {
        string strPath = string.Empty;

        const string TEMP_PATH = "/tmp/";
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            strPath = GetDirectoryPathBinding.GetTemporaryDirectory();
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            strPath = UnityEngine.Application.persistentDataPath + TEMP_PATH;
        }
        else
        {
            strPath = GetEditorRootPath() + TEMP_PATH;
        }

        return strPath;
    }

    private static string GetLibraryPath()
    {
        string strPath = string.Empty;

        const string LIBRARY_PATH = "/Library/";
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
			strPath = GetDirectoryPathBinding.GetLibraryDirectory()+"/";
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            strPath = UnityEngine.Application.persistentDataPath + LIBRARY_PATH;
        }
        else
        {
            strPath = GetEditorRootPath() + LIBRARY_PATH;
        }

        return strPath;
    }

    public FileHandle openDoc(string fileName)
    {
        FileHandle retFileHandle = null;

        retFileHandle = new FileHandle(documentPath + fileName);

        return retFileHandle;
    }

    public FileHandle openTemp(string fileName)
    {
        FileHandle retFileHandle = null;

        retFileHandle = new FileHandle(temporaryPath + fileName);

        return retFileHandle;
    }

    public FileHandle openCaches(string fileName)
    {
        FileHandle retFileHandle = null;

        retFileHandle = new FileHandle(libraryPath + "Caches/" + fileName);

        return retFileHandle;
    }

    public void createSaveDirectory()
    {
        if (!Directory.Exists(documentPath))
        {
            Directory.CreateDirectory(documentPath);            
        }

        if (!Directory.Exists(temporaryPath))
        {
            Directory.CreateDirectory(temporaryPath);
        }

        if (!Directory.Exists(libraryPath))
        {
            Directory.CreateDirectory(libraryPath);
        }

        string sCachesPath = libraryPath + "Caches";
        if (!Directory.Exists(sCachesPath))
        {
            Directory.CreateDirectory(sCachesPath);
        }
    }

    public void createDirectory(string path)
    {

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }


    }

   
}
