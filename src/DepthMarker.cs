using UnityEngine;

/// <summary>
/// デプス指定用マーカー
/// On placeholder objects in prefabs: the object built in its place takes its position and these
/// depths (added to its widgets / labels), and the marker object is destroyed.
/// </summary>
[AddComponentMenu("Zalretix/Custom/DepthMarker")]
public class DepthMarker : MonoBehaviour {
	/// <summary>ウィジェットに加えるデプス値</summary>
	[Header("ベースのデプス値")]
	public int nBaseDepth = 0;
	/// <summary>ラベルに加えるデプス値</summary>
	[Header("ラベルのベースのデプス値")]
	public int nLabelBaseDepth = 0;
} // ここまで
