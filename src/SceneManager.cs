/*
 * Queues scene changes requested through loadScene and carries them out in LateUpdate: the current
 * SceneBase is shut down, the empty Unity scene is loaded, and when Unity reports that load, the
 * target scene is built from a prefab at the stored path. The path, name and parameter wait in
 * fields between the request and OnLevelWasLoaded. The built prefab gets the parameter, then
 * setFirstScene, and becomes the current scene.
 */
using UnityEngine;
using System.Collections;
using CS.IO;

public class SceneManager : MonoBehaviour {

    //遷移先で引き渡すパラメータ
    private object soNextParam = null;
	//現在のシーン
	private SceneBase currentScene;
	//遷移フラグ
	private bool bIsChange = false;
    //遷移方法(非同期はいまはない)
    private bool bIsAsync  = false;
    //EmptySceneの名前
    private string sEmptyScene = "EmptyScene";

    //ロードするPath
    private string sLoadPath = string.Empty;
    //前のシーンのシーン名
    private string sPrevSceneName =  string.Empty;
    //ロードするシーン名
    private string sLoadSceneName =  string.Empty;


    //遷移処理
    private void LateUpdate()
    {
        if (bIsChange == false) return;
        // The flag is cleared first so the change runs once and loadScene accepts requests again.
        bIsChange = false;
        if(null != currentScene){
            currentScene.shutDown();
            currentScene = null;
        }
        // Forcing false means loading always takes the synchronous LoadScene branch.
        bIsAsync = false;
        StartCoroutine(loading(bIsAsync));
    }
    
    /*遷移先がロードされた時に発生*/
	private void OnLevelWasLoaded(int level)
    {
        GameObject go = GameObject.Find(sLoadSceneName);

        // An existing object with this name and a component of the same name counts as already
        // built, so no prefab is created.
        if(null == go || null == go.GetComponent(sLoadSceneName) )
		{
            
            ResourceManager resourceManager = Singleton<ResourceManager>.getInstance();

            //シーン変更時に、TextureCacheを削除
            resourceManager.unLoadAssetsTexture();

            go = resourceManager.createScenePrefab(sLoadPath);

            if(null == go)
            {
                DebugUtil.LogError("Not Found Scene Prefab.");
                // On this early return soNextParam keeps its value and currentScene stays null.
                return ;
            }

            go.name = sLoadSceneName;

            SceneBase sb = go.GetComponent<SceneBase>();
            if(null != sb){
                sb.setArgument(soNextParam);
            }
            
            /*シーンの最初に呼び出されるメソッドを呼ぶ*/
            if(null != sb){
                sb.setFirstScene();
            }

            soNextParam = null;
            currentScene = sb;
		}
	}
    
    /*シーンを指定して読み込む処理*/
	public bool loadScene(string sSceneName,bool bAsync)
    {
        // The scene name doubles as the prefab path.
        return loadScene(sSceneName, sSceneName, bAsync);
    }
    
    /*シーンを指定して読み込む処理*/
    public bool loadScene(string sPath,string sSceneName,bool bAsync)
    {
        if(bIsChange){
            //遷移中だったら失敗
            return false;
        }
        soNextParam = null;
        sLoadPath = sPath;
        // The previous name is the last requested one, not necessarily a scene that finished
        // building.
        sPrevSceneName = sLoadSceneName;
        sLoadSceneName = sSceneName;
        bIsAsync = bAsync;
        bIsChange = true;
        return true;
    }
    
    /*シーンを指定して読み込む処理*/
	public bool loadScene(string sSceneName,bool bAsync,object soParam)
    {
       return loadScene(sSceneName, sSceneName, bAsync, soParam);
    }
    
    /*シーンを指定して読み込む処理*/
    public bool loadScene(string sPath,string sSceneName,bool bAsync,object soParam)
    {
        if(loadScene(sPath, sSceneName, false)){
            // The parameter is set after the inner call, because that call resets soNextParam to
            // null.
            soNextParam = soParam;
            return true;
        }
        return false;
    }

    public string getPrevSceneName(){
        return sPrevSceneName;
    }

    /*シーンのロードを行う*/
    private IEnumerator loading(bool bAsync)
    {
        if(bAsync)
        {
            AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sEmptyScene);
            yield return ao;
        }else{
            UnityEngine.SceneManagement.SceneManager.LoadScene(sEmptyScene);
        }
        //EmptySceneが読み込まれるとOnLevelWasLoadedが呼ばれるのでコルーチンは終了
    }
}
