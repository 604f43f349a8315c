/*
 * Drives asset bundle loading through a small phase machine advanced by update. listInit starts
 * the AssetBundleDownloader taken from SystemInstance, and the phase settles to IDLE or ERROR once
 * that finishes. downloadAssetBundle queues one file while idle. update then walks the queue,
 * skipping bundles already held and downloading missing ones one at a time, and returns to IDLE
 * with IsLoaded true when the queue is empty. createObject instantiates a downloaded bundle's
 * first asset under a parent, and removeMemory unloads bundles and then unused resources.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AssetBundleManager : Singleton<AssetBundleManager>, ISingleTon
{
    enum E_PHASE
    {
        STOP,
        INIT,
        INIT_WAIT,
        IDLE,
        DOWN_FILE,
        DOWN_FILE_WAIT,
        ERROR,
    };

    ////////////////////////////////////////////////////////////////
    private E_PHASE ePhase = E_PHASE.STOP;

    private AssetBundleDownloader astDownloader = null;

    private List<string> listLoadFile = new List<string>();
    /// <summary>
    /// True when no download is in progress; downloadAssetBundle clears it, and download sets it
    /// again when the queue empties or hits an error.
    /// </summary>
    private bool isLoaded = true;
    public bool IsLoaded
    {
        get { return isLoaded; }
    }
    public bool IsInit
    {
        get { return ((null == astDownloader) ? false : astDownloader.IsInit); }
    }

    public bool IsError
    {
        get { return (E_PHASE.ERROR == ePhase); }
    }

    public override void update()
    {
        switch (ePhase)
        {
            // listInit can set INIT from any phase, which is the only way out of ERROR.
            case E_PHASE.INIT:
                SystemInstance sys = AccessInstance<SystemInstance>.getComponent();
                astDownloader = sys.AstDownloader;
                astDownloader.init();
                ePhase = E_PHASE.INIT_WAIT;
                break;
            case E_PHASE.INIT_WAIT:
                if (astDownloader.IsLoaded)
                {

                    if (astDownloader.IsInit)
                    {
                        ePhase = E_PHASE.IDLE;
                    }
                    else
                    {
                        ePhase = E_PHASE.ERROR;
                    }
                }
                break;

            case E_PHASE.IDLE:
                break;

            case E_PHASE.DOWN_FILE:
                download();
                break;
            case E_PHASE.DOWN_FILE_WAIT:
                if (astDownloader.IsLoaded)
                {
                    // The head is the file just requested; dropping it and returning to DOWN_FILE
                    // lets download check the rest of the queue.
                    listLoadFile.RemoveAt(0);
                    ePhase = E_PHASE.DOWN_FILE;
                }
                break;

            case E_PHASE.ERROR:
                break;
        }
    }
    //リストの初期化
    public void listInit()
    {
        ePhase = E_PHASE.INIT;
    }

    public bool downloadAssetBundle(string sFileName)
    {
        // Only one request at a time: while a download runs or the manager is not IDLE, the file
        // is refused and false is returned.
        if (ePhase != E_PHASE.IDLE || !IsLoaded)
        {
            Debug.LogWarning("busy:" + ePhase + ", " + IsLoaded);
            return false;
        }
        isLoaded = false;

        listLoadFile.Add(sFileName);
        ePhase = E_PHASE.DOWN_FILE;

        return true;
    }

    private void download()
    {
        while (0 < listLoadFile.Count)
        {
            //リスト中にない場合は受け付けない
            if (!astDownloader.existList(listLoadFile[0]))
            {
                // A name missing from the downloader's list aborts the whole queue and leaves the
                // phase in ERROR.
                DebugUtil.LogError("AssetBundle List Error:" + listLoadFile[0]);
                isLoaded = true;
                ePhase = E_PHASE.ERROR;
                listLoadFile.Clear();
                return;
            }
            if (!astDownloader.existAssetBundle(listLoadFile[0]))
            {
                // The loop stops here, and update resumes it once the downloader reports IsLoaded.
                ePhase = E_PHASE.DOWN_FILE_WAIT;
                //バンドルダウンロード開始
                astDownloader.download(listLoadFile[0]);
                break;
            }
            // A bundle that is already held is skipped without downloading.
            listLoadFile.RemoveAt(0);
        }
        if (listLoadFile.Count == 0)
        {
            isLoaded = true;
            ePhase = E_PHASE.IDLE;
        }
    }

    //特定parent下へGameObjectを作成
    public GameObject createObject(string sFileName, Transform parent)
    {
        AssetBundle bundle = astDownloader.getAssetBundle(sFileName);
        AssetBundleInfo assetBundleInfo = astDownloader.getAssetBundleInfo(sFileName);
        GameObject gameObj = null;
        GameObject instanceObj = null;

        if (null == bundle)
        {
            Debug.LogWarning("Not found AssetBundle:" + sFileName);
            return null;
        }
        // Only the first asset name listed for the bundle is loaded, as a GameObject.
        gameObj = bundle.LoadAsset<GameObject>(assetBundleInfo.sAssetName[0]);
        instanceObj = UnityEngine.Object.Instantiate<GameObject>(gameObj);
        if (null != instanceObj)
        {
            // Assigning transform.parent keeps the world pose, so the prefab's own local position,
            // rotation and scale are saved and reapplied to place it relative to parent.
            Vector3 pos = instanceObj.transform.localPosition;
            Quaternion rot = instanceObj.transform.localRotation;
            Vector3 scale = instanceObj.transform.localScale;

            instanceObj.transform.parent = parent;
            instanceObj.transform.localPosition = pos;
            instanceObj.transform.localRotation = rot;
            instanceObj.transform.localScale = scale;
        }

        return instanceObj;
    }

    //メモリ上から削除
    public void removeMemory(string sFileName)
    {
        string[] sFiles = { sFileName };
        removeMemory(sFiles);
    }

    //メモリ上から削除
    public void removeMemory(string[] sFileNames)
    {
        foreach (string sFileName in sFileNames)
        {
            // Each bundle is released with false, and unLoadAssets then runs once for the whole
            // batch.
            astDownloader.removeMemory(sFileName, false);
        }
        ResourceManager resourceMgr = Singleton<ResourceManager>.getInstance();
        resourceMgr.unLoadAssets();
    }

    //リストの書き出し
    public void dumpList()
    {
        astDownloader.dumpList();
    }
}
