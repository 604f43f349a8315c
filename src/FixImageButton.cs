using UnityEngine;

/// <summary>
/// 状態に応じてスプライトを切り替えるボタン
/// Sits beside a UIMessage and a UISprite; UIMessage reports every event here before its
/// listeners. Subclasses give the sprite names; the base keeps the sprite's own name.
/// </summary>
[AddComponentMenu("Zalretix/Custom/FixImageButton")]
public class FixImageButton : MonoBehaviour {
	private UISprite sprite;
	private string sDefaultName = string.Empty;
	private bool bEnabled = true;
	private int nClickSeId = (int)SoundManager.E_SeId.BUTTON_CLICK;

	void Awake(){
		sprite = GetComponent<UISprite>();
		if(sprite != null){
			sDefaultName = sprite.spriteName;
		}
		// Enabled may have been set while the object was still inactive.
		setSprite(bEnabled ? getNormalName() : getDisableName());
	}

	protected virtual string getNormalName(){
		return sDefaultName;
	}
	protected virtual string getHoverName(){
		return sDefaultName;
	}
	protected virtual string getPressName(){
		return sDefaultName;
	}
	protected virtual string getDisableName(){
		return sDefaultName;
	}

	/// <summary>
	/// false shows the disabled sprite and stops the button (UIMessage and collider off), so no
	/// click reaches the window; true brings it back.
	/// </summary>
	public bool Enabled{
		get{ return bEnabled; }
		set{
			bEnabled = value;
			UIMessage message = GetComponent<UIMessage>();
			if(message != null){
				message.isEnabled = value;
			}
			Collider col = GetComponent<Collider>();
			if(col != null){
				col.enabled = value;
			}
			setSprite(value ? getNormalName() : getDisableName());
		}
	}

	/// <summary>
	/// UIMessageからのイベント通知
	/// </summary>
	public void notifyFromUIMessage(UIMessage.E_Event kind, object param){
		if(!bEnabled){
			return;
		}
		switch(kind){
		case UIMessage.E_Event.PRESS:
			setSprite(getPressName());
			break;
		case UIMessage.E_Event.RELEASE:
		case UIMessage.E_Event.CANCEL:
		case UIMessage.E_Event.ROLL_OUT:
			setSprite(getNormalName());
			break;
		case UIMessage.E_Event.ROLL_OVER:
			setSprite(getHoverName());
			break;
		case UIMessage.E_Event.CLICK:
			Singleton<SoundManager>.getInstance().playSe(nClickSeId);
			break;
		}
	}

	/// <summary>
	/// クリック時の効果音を設定する
	/// </summary>
	public void setBtnClickSeId(int seId){
		nClickSeId = seId;
	}

	private void setSprite(string name){
		if(sprite != null && !string.IsNullOrEmpty(name)){
			sprite.spriteName = name;
		}
	}
}
