/*
 * Gives its parent button class one sprite name for all four states, so the image stays the same
 * in every state. It also adds a public bLock flag.
 */
using UnityEngine;

[AddComponentMenu("Zalretix/Custom/ShakeButton")]
public class ShakeButton : FixImageButton {
	
	private readonly string NORMAL_NAME = "Ats00_Item_04";
	private readonly string HOVER_NAME = "Ats00_Item_04";
	private readonly string PRESS_NAME = "Ats00_Item_04";
	private readonly string DISABLE_NAME = "Ats00_Item_04";

	public bool bLock = false;
	
	protected override string getNormalName(){
		return NORMAL_NAME;
	}
	protected override string getHoverName(){
		return HOVER_NAME;
	}
	protected override string getPressName(){
		return PRESS_NAME;
	}
	protected override string getDisableName(){
		return DISABLE_NAME;
	}
}
