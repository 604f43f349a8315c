/*
 * Fills an existing explanation object for one item and can later destroy it. The sprite name is
 * ItemConstants.ITEM_NAME plus the item type padded to two digits, and the label text comes from
 * ItemData for the item id.
 */
using UnityEngine;

public class ItemExplanation
{
	private uint nItemId;

	private int nItemType;

	private GameObject gmItemExplanation;

	private UISprite sprItem;

	private UILabel lbItem;

	public ItemExplanation()
	{
		this.init();
	}

	private void init()
	{
		this.nItemType = 0;
	}

	public void setupItemExplanation(GameObject gmItemExplanation, uint nItemID, int nItemType)
	{
		this.nItemId = nItemID;
		this.nItemType = nItemType;
		this.gmItemExplanation = gmItemExplanation;
		Transform transform = this.gmItemExplanation.transform.Find("Explanation");
		this.sprItem = transform.Find("ExplanationUI").GetComponent<UISprite>();
		// Type 4 gives the suffix "04".
		this.sprItem.spriteName = ItemConstants.ITEM_NAME + this.nItemType.ToString("00");
		this.lbItem = transform.Find("ExplanationLabel").GetComponent<UILabel>();
		this.lbItem.text = ItemData.getItemExplain(this.nItemId);
	}

	/// <summary>
	/// Destroys the object passed to setupItemExplanation, if one was set.
	/// </summary>
	public void deleteItemExplanation()
	{
		if (this.gmItemExplanation != null)
		{
			Object.Destroy(this.gmItemExplanation);
		}
	}
}
