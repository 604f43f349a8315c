/*
 * Gives its parent button class a separate sprite name for each of the normal, hover, pressed and
 * disabled states, so the button's look changes with its state.
 */
using UnityEngine;

[AddComponentMenu("Zalretix/Custom/RedButton")]
public class RedButton : FixImageButton {
	private readonly string NORMAL_NAME = "Ats00_Btn_0_00";
	private readonly string HOVER_NAME = "Ats00_Btn_0_01";
	private readonly string PRESS_NAME = "Ats00_Btn_0_02";
	private readonly string DISABLE_NAME = "Ats00_Btn_gray";
	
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
