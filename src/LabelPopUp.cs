using UnityEngine;

/// <summary>
/// 加算点数などを表示するラベル
/// Moves from one local position to another, fades out, calls OnAlphaOut once and destroys
/// itself.
/// </summary>
public class LabelPopUp : MonoBehaviour {
	/// <summary>フェードアウトの時間(秒)</summary>
	private const float FADE_TIME = 0.3f;

	public delegate void OnAlphaOutDelegate();

	/// <summary>フェードアウト終了時のコールバック</summary>
	public OnAlphaOutDelegate OnAlphaOut;

	/// <summary>
	/// 表示設定
	/// </summary>
	public void setup(string text, Vector3 from, Vector3 to, float time, int depth)
	{
		UILabel label = gameObject.GetComponentInChildren<UILabel>();
		label.text = text;
		label.depth = depth;
		transform.localPosition = from;
		TweenPosition tween = TweenPosition.Begin(gameObject, time, to);
		EventDelegate.Set(tween.onFinished, onMoveEnd);
	}

	private void onMoveEnd()
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, FADE_TIME, 0.0f);
		EventDelegate.Set(tween.onFinished, onAlphaEnd);
	}

	private void onAlphaEnd()
	{
		if (OnAlphaOut != null)
		{
			OnAlphaOut();
		}
		Destroy(gameObject);
	}
}
