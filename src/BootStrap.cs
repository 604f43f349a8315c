/*
 * Runs once at startup: creates a SystemInstance object, has the Configure object's SceneManager
 * load firstScene, then destroys its own object.
 */
using UnityEngine;

public class BootStrap : MonoBehaviour {

	public string firstScene = string.Empty;

	// Use this for initialization
	void Awake () {

		// アプリケーションの終了まで生き残る空オブジェクトを生成
		GameObject systemObj = new GameObject("SystemInstance");
		systemObj.AddComponent<SystemInstance>();

		// Configureオブジェクトのシーンマネージャで最初のシーンをロードする
		GameObject configure = GameObject.Find("Configure");
		SceneManager sceneManager = configure.GetComponent<SceneManager>();
		sceneManager.loadScene(firstScene, true);
	
		// 後始末
		GameObject.Destroy(this.gameObject);
	}
}
