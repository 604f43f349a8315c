using UnityEngine;
using tk2dRuntime;

/// <summary>
/// ウィンドウ設定クラス
/// </summary>
[AddComponentMenu("Zalretix/Custom/WindowSetting")]
public class WindowSetting : MonoBehaviour {
    /// <summary>使用するパネルのデプス値 </summary>
    [Header("パネルのデプス値")]
    public int nPanelDepth = 0;
    /// <summary>使用するベースのプレハブ(指定が無い場合はデフォルトベースを使用する)</summary>
    [Header("使用するベースのプレハブ")]
    public GameObject baseGo;

    /// <summary>ウィンドウの幅 </summary>
    [Header("ウィンドウの幅")]
    public int nBgWidth = 320;
    /// <summary>ウィンドウの高さ</summary>
    [Header("ウィンドウの高さ")]
    public int nBgHeight = 320;
} // ここまで
