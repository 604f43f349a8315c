/*
 * Gives its parent button class one sprite name for all four states (normal, hover, pressed and
 * disabled), so the image never changes with the state.
 */
using UnityEngine;

[AddComponentMenu("Zalretix/Custom/PlusButton")]
public class PlusButton : FixImageButton {
	private readonly string NORMAL_NAME = "Ats00_Item_Buy";
	private readonly string HOVER_NAME = "Ats00_Item_Buy";
	private readonly string PRESS_NAME = "Ats00_Item_Buy";
	private readonly string DISABLE_NAME = "Ats00_Item_Buy";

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
