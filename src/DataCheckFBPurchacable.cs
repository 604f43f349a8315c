using UnityEngine;


/// <summary>
/// FB支払い：支払いが出来るかどうかをチェック。
/// </summary>
public class DataCheckFBPurchacable
{
	/// <summary>
	/// Reply from checking whether a Facebook payment can be made.
	/// </summary>
	public int response_code;
}
