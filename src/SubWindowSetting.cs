using UnityEngine;
using tk2dRuntime;

/// <summary>
/// サブウィンドウ設定クラス
/// </summary>
[AddComponentMenu("Zalretix/Custom/SubWindowSetting")]
public class SubWindowSetting : MonoBehaviour {
    /// <summary>ウィンドウの幅 </summary>
    [Header("ウィンドウの幅")]
    public int nBgWidth = 320;
    /// <summary>ウィンドウの高さ</summary>
    [Header("ウィンドウの高さ")]
    public int nBgHeight = 320;
} // ここまで
