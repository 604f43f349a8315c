using UnityEngine;

/// <summary>
/// パネルのデプス切り替え設定
/// Panel depths for normal display and for the raised (front) display.
/// </summary>
[AddComponentMenu("Zalretix/Custom/DepthSwitcher")]
public class DepthSwitcher : MonoBehaviour {
	/// <summary>通常時のデプス値</summary>
	[Header("通常時のデプス値")]
	public int nNormalDepth = 0;
	/// <summary>前面表示時のデプス値</summary>
	[Header("前面表示時のデプス値")]
	public int nAdvanceDepth = 0;
} // ここまで
