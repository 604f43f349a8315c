/*
 * Base class for all scenes. Unity's Awake, Start, Update and OnDestroy are forwarded to the
 * virtual awakeScene, startScene, updateScene and destroyScene, while a status field gates updates
 * and limits ending to one pass. Scenes form a tree through transforms: entrySubScene attaches
 * children, sceneExit ends a scene and its children, and OnDestroy reports the EndResult to the
 * parent scene. config, sceneMng and sys are static and shared by every scene, and init sets them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーンの基底クラス
/// </summary>
public class SceneBase : MonoBehaviour
{
	/// <summary>
	/// シーン終了時の結果
	/// </summary>
	public class EndResult
	{
		/// <summary>
		/// Scene-defined result. The parameterless constructor leaves it at 0, and the negative
		/// constants below mark endings caused by the scene system itself.
		/// </summary>
		public int code;

		public EndResult()
		{
		}

		public EndResult(int code)
		{
			this.code = code;
		}

		public static readonly int TEMINATE_FROM_PARENT = -100;	// 親からの終了
		public static readonly int CHANGE_OF_SCENE = -101;		// シーン切り替え
		public static readonly int FORCE_DESTROY = -102;		// 強制破棄
	}

	private enum Status
	{
		E_STOP,
		E_RUN,
		E_PAUSE,
		E_END,
	}

	/// <summary>
	/// Shared by every scene. sceneChange and getPrevSceneName go through sceneMng, so init must
	/// run before either is used.
	/// </summary>
	protected static Configure config;
	protected static SceneManager sceneMng;
	protected static SystemInstance sys = null;

	private object soArgument;						// シーンへの引数
	private Status eStatus;							// シーンの状態
	private EndResult endResult;					// 終了結果
	private bool bIsQuit;							// アプリ終了中か
	private bool bFirst;							// 最初のシーンか
	private List<SceneBase> subList = new List<SceneBase>();	// サブシーン一覧

	public SceneBase()
	{
	}

	///////////////////////////// プロパティ
	public GUIManager GuiMng
	{
		get { return Singleton<GUIManager>.getInstance(); }
	}

	public ResourceManager ResMng
	{
		get { return Singleton<ResourceManager>.getInstance(); }
	}

	public WindowManager WinMng
	{
		get { return Singleton<WindowManager>.getInstance(); }
	}

	public SoundManager SndMng
	{
		get { return Singleton<SoundManager>.getInstance(); }
	}

	public FacebookManager FbMng
	{
		get { return Singleton<FacebookManager>.getInstance(); }
	}

	/// <summary>
	/// 共通情報の初期化
	/// </summary>
	public static void init(SystemInstance sys, Configure config)
	{
		SceneBase.sys = sys;
		SceneBase.config = config;
		sceneMng = config.GetComponent<SceneManager>();
	}

	///////////////////////////// 継承先で実装するメソッド
	public virtual void awakeScene()
	{
	}

	public virtual void startScene()
	{
	}

	public virtual void updateScene()
	{
	}

	public virtual void destroyScene()
	{
	}

	/// <summary>
	/// シーンの終了処理（サブシーンも終了させる）
	/// </summary>
	public virtual void terminate()
	{
		terminateSubScene();
		Destroy(gameObject);
	}

	/// <summary>
	/// サブシーンの終了通知を受け取る
	/// </summary>
	public virtual void endSubSceneNotify(SceneBase scene, EndResult result)
	{
	}

	/// <summary>
	/// アプリの一時停止通知
	/// </summary>
	public virtual void onAppPause(bool pause)
	{
	}

	///////////////////////////// Unityメソッド
	private void Awake()
	{
		// Status is already E_RUN when awakeScene runs, so a subclass may call scenePause there to
		// hold updates.
		eStatus = Status.E_RUN;
		awakeScene();
	}

	private void Start()
	{
		startScene();

		// 最初のシーンであれば不要なアセットを解放
		if(bFirst)
		{
			// Only the scene marked by setFirstScene frees unused assets here, after its own
			// startScene.
			Singleton<ResourceManager>.getInstance().unLoadAssets();
		}
	}

	private void Update()
	{
		// Paused (E_PAUSE) and ended (E_END) scenes still exist but get no updateScene calls.
		if(eStatus == Status.E_RUN)
		{
			updateScene();
		}
	}

	private void OnDestroy()
	{
		destroy();
	}

	private void OnApplicationQuit()
	{
		// Set when the app quits, so destroy skips the per-scene teardown while everything is
		// being torn down.
		bIsQuit = true;
	}

	private void OnApplicationPause(bool pause)
	{
		onAppPause(pause);
		WinMng.onAppPause(pause);
	}

	///////////////////////////// 共通メソッド
	/// <summary>
	/// 破棄時の処理
	/// </summary>
	private void destroy()
	{
		// アプリ終了中は何もしない
		if(bIsQuit)
		{
			return;
		}

		destroyScene();
		// removeScene runs after destroyScene and passes endResult to the parent; it is null when
		// the scene was destroyed without going through sceneExit.
		removeScene();

		// ルートのシーンであればアセットを解放
		if(null == transform.parent)
		{
			// Only a scene with no parent transform frees assets when destroyed; sub-scenes do
			// not.
			Singleton<ResourceManager>.getInstance().unLoadAssets();
		}

		eStatus = Status.E_END;
	}

	/// <summary>
	/// ルートのシーンを終了させる
	/// </summary>
	public void shutDown()
	{
		Transform root = gameObject.transform;
		SceneBase scene = null;

		// Climbs to the top transform, so calling this from any sub-scene ends the whole tree with
		// CHANGE_OF_SCENE.
		while(null != root.parent)
		{
			root = root.parent;
		}

		scene = root.GetComponent<SceneBase>();
		if(null != scene)
		{
			scene.sceneExit(new EndResult(EndResult.CHANGE_OF_SCENE));
		}
	}

	public object getArgument()
	{
		return soArgument;
	}

	public void setArgument(object param)
	{
		soArgument = param;
	}

	/// <summary>
	/// 引数を指定の型で取得
	/// </summary>
	public T getIO<T>() where T : class
	{
		// Returns null when no argument was set or when it is of another type.
		return soArgument as T;
	}

	/// <summary>
	/// シーン切り替え
	/// </summary>
	protected bool sceneChange(string sNextScene, bool bAsync, object param)
	{
		return sceneMng.loadScene(sNextScene, bAsync, param);
	}

	protected void scenePause()
	{
		eStatus = Status.E_PAUSE;
	}

	protected void sceneResume()
	{
		eStatus = Status.E_RUN;
	}

	/// <summary>
	/// シーンを終了する
	/// </summary>
	protected void sceneExit(EndResult result)
	{
		// The E_END check turns a second call into a no-op, so a scene ends once and keeps the
		// first result.
		if(eStatus != Status.E_END)
		{
			eStatus = Status.E_END;
			endResult = result;
			terminate();
		}
	}

	/// <summary>
	/// 親シーンへ終了を通知し、サブシーン一覧から外す
	/// </summary>
	private void removeScene()
	{
		Transform parent = gameObject.transform.parent;
		if(null != parent)
		{
			SceneBase parentScene = parent.GetComponent<SceneBase>();
			if(null != parentScene)
			{
				parentScene.endSubSceneNotify(this, endResult);
				parentScene.removeSubSceneList(this);
			}
		}
	}

	public void removeSubSceneList(SceneBase scene)
	{
		subList.Remove(scene);
	}

	private void removeSubScene(SceneBase scene)
	{
		if(scene == null)
		{
			return;
		}

		scene.sceneExit(new EndResult(EndResult.TEMINATE_FROM_PARENT));
	}

	/// <summary>
	/// サブシーンをすべて終了させる
	/// </summary>
	private void terminateSubScene()
	{
		if(subList.Count == 0)
		{
			return;
		}

		// Each sub-scene ends with TEMINATE_FROM_PARENT, and its own children end in turn. Unity's
		// Destroy is deferred to the end of the frame, so the children's OnDestroy, which calls
		// removeSubSceneList, runs after this loop and Clear.
		foreach(SceneBase scene in subList)
		{
			if(null != scene)
			{
				removeSubScene(scene);
			}
		}

		subList.Clear();
	}

	/// <summary>
	/// サブシーンを生成する
	/// </summary>
	protected T entrySubScene<T>(object param) where T : SceneBase
	{
		GameObject go = new GameObject(typeof(T).FullName);
		// AddComponent runs Awake, and with it awakeScene, at once on an active object. The
		// argument set on the next line is therefore readable from startScene but not from
		// awakeScene.
		T scene = go.AddComponent<T>();
		scene.setArgument(param);
		go.transform.parent = transform;
		subList.Add(scene);
		return scene;
	}

	protected T entrySubScene<T>() where T : SceneBase
	{
		return entrySubScene<T>(null);
	}

	///////////////////////////// フェード
	protected void setBlackFadeIn(float fadeTime = 0.8f)
	{
		if(GuiMng != null)
		{
			// The duration is scaled by targetFrameRate / 60, so 0.8 at 30 fps becomes 0.4; the
			// other fade methods below scale the same way.
			GuiMng.setBlackFade(1f, 0f, fadeTime * (Application.targetFrameRate / 60f));
		}
	}

	protected void setBlackFadeOut(float fadeTime = 0.8f)
	{
		if(GuiMng != null)
		{
			GuiMng.setBlackFade(0f, 1f, fadeTime * (Application.targetFrameRate / 60f));
		}
	}

	protected void setWhiteFadeIn(float fadeTime = 0.8f)
	{
		if(GuiMng != null)
		{
			GuiMng.setWhiteFade(1f, 0f, fadeTime * (Application.targetFrameRate / 60f));
		}
	}

	protected void setWhiteFadeOut(float fadeTime = 0.8f)
	{
		if(GuiMng != null)
		{
			GuiMng.setWhiteFade(0f, 1f, fadeTime * (Application.targetFrameRate / 60f));
		}
	}

	protected bool isFadeEnd()
	{
		if(GuiMng != null)
		{
			return GuiMng.isFadeEnd();
		}

		// With no GUIManager there is no fade to wait for, so callers polling this move on.
		return true;
	}

	protected void setFadeEnable(bool flag)
	{
		if(GuiMng != null)
		{
			GuiMng.setFadeEnable(flag);
		}
	}

	protected void setFadeAlpha(float alp)
	{
		if(GuiMng != null)
		{
			GuiMng.setFadeAlpha(alp);
		}
	}

	public void setFirstScene()
	{
		bFirst = true;
	}

	public string getPrevSceneName()
	{
		return sceneMng.getPrevSceneName();
	}
}
