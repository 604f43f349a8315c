using UnityEngine;

/// <summary>
/// 画面設定クラス
/// On the root of the UI Root prefab; the design resolution the UI is laid out for.
/// </summary>
[AddComponentMenu("Zalretix/Custom/ScreenSetting")]
public class ScreenSetting : MonoBehaviour {
	/// <summary>基準の画面幅</summary>
	[Header("基準の画面幅")]
	public int manualWidth = 640;
	/// <summary>基準の画面高さ</summary>
	[Header("基準の画面高さ")]
	public int manualHeight = 960;
} // ここまで
