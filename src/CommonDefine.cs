/*
 * Shared constants for language names and on/off flags; getUILayerIndex looks up the UI layer by
 * name, giving -1 if that layer is undefined.
 */
using UnityEngine;

public class CommonDefine {
	public readonly static string LANG_JPN = "Japanese";
	public readonly static string LANG_ENG = "English";

	public const int ON = 1;
	public const int OFF = 0;

	private const string UI_LAYER_NAME = "KannaUI";
	public static int getUILayerIndex() { return LayerMask.NameToLayer(UI_LAYER_NAME); }
}
