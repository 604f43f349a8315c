/*
 * Shop list row that shows a purchasable item's count and price, filled by setData from either of
 * two item info types. Null or any other type leaves the labels unchanged.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// ショップ/チャージのリスト項目
/// </summary>
public class ChargeListItem : ListItemBase
{
	protected UILabel rcNumLabel = null;	// 取得個数
	protected UILabel priceLabel = null;	// 価格
	
	public ChargeListItem()
	{
	}
	
	///////////////////////////// 共通メソッド
	/// <summary>
	/// 初期化時処理
	/// </summary>
	protected override void awakeItem()
	{
		// The item's prefab needs children at "Icon/Num" and "Price" that carry UILabel
		// components.
		rcNumLabel = transform.Find("Icon/Num").GetComponent<UILabel>();
		priceLabel = transform.Find("Price").GetComponent<UILabel>();
	}

	/// <summary>
	/// データ設定処理
	/// </summary>
	/// <param name='data'>リストのデータ</param>
	protected override void setData(object data)
	{
		if(data == null)
		{
			return;
		}
		
		if(data is DataFBPayItemInfo)
		{
			DataFBPayItemInfo itemInfo = data as DataFBPayItemInfo;
			
			rcNumLabel.text = itemInfo.rc_num.ToString();
			// The amount is followed directly by the currency text, so 120 with "JPY" shows as
			// "120JPY".
			priceLabel.text = itemInfo.amount.ToString() + itemInfo.currency;
		}
		else if(data is DataPayItemList.DataPayItemInfo)
		{
			DataPayItemList.DataPayItemInfo itemInfo = data as DataPayItemList.DataPayItemInfo;
			
			rcNumLabel.text = itemInfo.rc_num.ToString();
			if(string.IsNullOrEmpty(itemInfo.sPrice))
			{
				return;
			}
			
			// The empty check above leaves at least one character for Substring(0,1). A price
			// starting with the first character of YEN_MARK has every such character replaced by
			// the full-width "￥", so "¥120" becomes "￥120".
			if(itemInfo.sPrice.Substring(0,1) == YEN_MARK.Substring(0,1))
			{
				priceLabel.text = itemInfo.sPrice.Replace(YEN_MARK.Substring(0,1), "￥");
			}
			else
			{
				priceLabel.text = itemInfo.sPrice;
			}
		}
	}
	
	///////////////////////////// 定数
	protected const string YEN_MARK = "¥¥";
}
