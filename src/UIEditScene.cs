/*
 * Scene used for UI editing; on start it finds the UI root camera and makes it clear to solid
 * black.
 */
using UnityEngine;

/**
 * UIエディター用シーン
 */
public class UIEditScene: SceneBase {

	public override void startScene() {
		// sceneで使用するカメラを処理しやすいようにいじっておく
		GameObject cameraGo = GameObject.Find("UI Root/Camera");
		Camera goCamera = cameraGo.GetComponent<Camera>();
		goCamera.clearFlags = CameraClearFlags.SolidColor;
		goCamera.backgroundColor = Color.black;
	}
}
