using UnityEngine;

/// <summary>
/// FB支払い結果確認
/// </summary>
public class DataCheckFBPurchaceResult
{
	/// <summary>
	/// Reply from checking the result of a Facebook payment.
	/// </summary>
	public int response_code;
}
