using UnityEngine;

/// <summary>
/// 3次ベジェ曲線に沿ってオブジェクトを移動させる
/// After the delay, localPosition runs from start to end over the given time, bent by the two
/// control points; on arrival OnArrival(gameObject, Paramter) is called once. Receivers destroy
/// the object themselves.
/// </summary>
public class BezieObj : MonoBehaviour {

	public delegate void OnArriveDelegate(GameObject go, object param);

	/// <summary>到着時のコールバック</summary>
	public OnArriveDelegate OnArrival;
	/// <summary>コールバックに渡すパラメータ</summary>
	public object Paramter;

	private Vector3 vStart;
	private Vector3 vEnd;
	private Vector3 vCtrlStart;
	private Vector3 vCtrlEnd;
	private float fTime;
	private float fDelay;
	private float fNow;
	private bool bMove = false;

	/// <summary>
	/// 移動設定. 始点, 終点, 始点側の制御点, 終点側の制御点, 移動時間, 遅延時間
	/// </summary>
	public void setup(Vector3 start, Vector3 end, Vector3 ctrlStart, Vector3 ctrlEnd, float time, float delay)
	{
		vStart = start;
		vEnd = end;
		vCtrlStart = ctrlStart;
		vCtrlEnd = ctrlEnd;
		fTime = time;
		fDelay = delay;
		fNow = 0.0f;
		bMove = true;
		transform.localPosition = start;
	}

	void Update()
	{
		if (!bMove)
		{
			return;
		}
		if (fDelay > 0.0f)
		{
			fDelay -= Time.deltaTime;
			return;
		}
		fNow += Time.deltaTime;
		if (fNow >= fTime)
		{
			bMove = false;
			transform.localPosition = vEnd;
			if (OnArrival != null)
			{
				OnArrival(gameObject, Paramter);
			}
			return;
		}
		transform.localPosition = getPoint(fNow / fTime);
	}

	// (1-t)^3 P0 + 3(1-t)^2 t C0 + 3(1-t) t^2 C1 + t^3 P1
	private Vector3 getPoint(float t)
	{
		float u = 1.0f - t;
		return vStart * (u * u * u) + vCtrlStart * (3.0f * u * u * t) + vCtrlEnd * (3.0f * u * t * t) + vEnd * (t * t * t);
	}
}
