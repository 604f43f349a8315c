using UnityEngine;

[AddComponentMenu("Zalretix/Custom/BlueButton")]
public class BlueButton : FixImageButton {
	/// <summary>
	/// Sprite names handed to FixImageButton, one per state; disabled uses a gray sprite instead of
	/// a numbered frame.
	/// </summary>
	private readonly string NORMAL_NAME = "Ats00_Btn_1_00";
	private readonly string HOVER_NAME = "Ats00_Btn_1_01";
	private readonly string PRESS_NAME = "Ats00_Btn_1_02";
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
