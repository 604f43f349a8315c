// Stand-in for NGUI's UIInput (the NGUI plug-in is not part of this project), for the debug tools' text
// fields: a click selects the field and empties its label, as a fresh entry; while it is selected, the
// characters the host types ("type TEXT") go to the label. Return ends the entry.
using UnityEngine;

public class UIInput : MonoBehaviour {
	public UILabel label;

	static UIInput selection;

	void OnClick() {
		selection = this;
		label.text = string.Empty;
	}

	void Update() {
		if (selection != this) {
			return;
		}
		foreach (char c in Input.inputString) {
			if (c == '\r' || c == '\n') {
				selection = null;
				return;
			}
			label.text += c;
		}
	}
}
