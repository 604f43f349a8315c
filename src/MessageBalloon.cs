/*
 * Shows a message in a speech balloon that grows to fit its text and pops in and out by scaling.
 * Awake builds the balloon from a prefab child and records its resting position. setData sizes and
 * places the balloon, and open starts a scale-up tween that Update advances each frame. close is
 * accepted only after the open tween has finished; it scales the balloon down, then clears the
 * text and invokes OnClose.
 */
using UnityEngine;

public class MessageBalloon : MonoBehaviour {
	#region ENUM
	private enum E_Phase
	{
		INIT = 0,//初期化
		OPEN,	//開く
		WAIT_INPUT,	//入力待ち
		CLOSE,	//閉じる
		FINISH,	//終了
	};
	#endregion ENUM
	
	#region PARAM_DEFAULT
	private const int DEF_BASE_W = 90;
	private const int DEF_BASE_H = 92;
	
	private const int DEF_MSG_W = 12;
	private const int DEF_MSG_H = 24;
	
	private const float MSG_OPEN_TIME = 0.3f;
	private const float MSG_CLOSE_TIME = 0.2f;
	#endregion PARAM_DEFAULT

#region PARAM
	private UILabel msgLabel = null;
	private UISprite baloonSpr = null;
	private GameObject prefabGo = null;
	/// <summary>
	/// Moved only by open, close and Update, in the order INIT, OPEN, WAIT_INPUT, CLOSE, then back
	/// to INIT.
	/// </summary>
	private E_Phase ePhase = E_Phase.INIT;
	private Vector3 vScale = Vector3.zero;
	/// <summary>
	/// Captured once in Awake, so setData always offsets from the same origin and repeated calls do
	/// not drift.
	/// </summary>
	private Vector3 vDefPos = Vector3.zero;
	private TweenValue twScale = new TweenValue();
	private bool bFlip = false;
	#endregion PARAM

	#region DELEGATE
	public delegate void onCloseBaloonDelegate();
	#endregion DELEGATE
	
	#region DELEGATE_INSTANCE
	private onCloseBaloonDelegate delClose = null;
	#endregion DELEGATE_INSTANCE
	
	#region GETTER_SETTER
	public onCloseBaloonDelegate OnClose
	{
		get { return delClose; }
		set { delClose = value; }
	}
	public bool FlipBase
	{
		get { return bFlip; }
		// The value is stored only once the base sprite exists, which is after Awake. Set it
		// before setData, because setData reads bFlip to choose which way to shift.
		set 
		{
			if(baloonSpr != null)
			{
				if(value)
				{
					baloonSpr.flip = UIBasicSprite.Flip.Horizontally;
				}
				else
				{
					baloonSpr.flip = UIBasicSprite.Flip.Nothing;
				}
				bFlip = value;
			}
		}
	}
	#endregion GETTER_SETTER
	#region MONOBEHAVIOUR_METHOD
	// Use this for initialization
	void Awake ()
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		prefabGo = guiMng.createPrefabForNGUI("UI/Common/04_Game/KN_04PrfFukidashi", transform, "Fukidashi");
		Transform baloonTra = prefabGo.transform;
		baloonSpr = baloonTra.Find("Base").GetComponent<UISprite>();
		msgLabel = baloonTra.Find("Message").GetComponent<UILabel>();
		
		// The balloon starts invisible and stays that way until open scales it up.
		transform.localScale = Vector3.zero;
		vDefPos = transform.localPosition;
	}
	
	void Update ()
	{
		switch(ePhase)
		{
		case E_Phase.INIT:
			break;
		case E_Phase.OPEN:
			// The tween writes its current value into vScale, and the phase advances once the
			// tween reports completion. The scale is applied below in both cases, so the
			// completing frame's value is used too.
			if(twScale.upateValue(out vScale))
			{
				ePhase = E_Phase.WAIT_INPUT;
			}
			transform.localScale = vScale;
			break;
		case E_Phase.WAIT_INPUT:
			
			break;
		case E_Phase.CLOSE:
			if(twScale.upateValue(out vScale))
			{
				ePhase = E_Phase.INIT;
				// resetState clears the label before OnClose runs, so the callback sees an empty
				// balloon.
				resetState();
				if(delClose != null)
				{
					delClose();
				}
			}
			transform.localScale = vScale;
			break;
		}
	}
	#endregion MONOBEHAVIOUR_METHOD

	#region PRIVATE_METHOD
	private void resetState()
	{
		msgLabel.text = string.Empty;
		vScale = Vector3.zero;
	}
	#endregion PRIVATE_METHOD
	
	#region PUBLIC_METHOD
	/// <summary>
	/// メッセージバルーンのデータをセットする
	/// </summary>
	/// <param name="msg">Message.</param>
	public void setData(string msg,Color baseCol)
	{
		if(string.IsNullOrEmpty(msg))
		{
			DebugUtil.LogWarning("message is null");
			return;
		}
		
		msgLabel.text = msg;
		
		// This is how far the label has grown past the default message size, and the base grows by
		// the same amount. Example: a 60x48 label gives +48 and +24, so the base becomes 138x116.
		int nMsgExtendW = msgLabel.width - DEF_MSG_W;
		int nMsgExtendH = msgLabel.height - DEF_MSG_H;
			
		baloonSpr.width = DEF_BASE_W + nMsgExtendW;
		baloonSpr.height = DEF_BASE_H + nMsgExtendH;
		
		Vector3 vSetPos = vDefPos;
		
		// Shifts by half the extra width, to the left normally or to the right when flipped, and
		// by half the extra height upward. For +48/+24, x moves by -24 (or +24) and y by +12. On a
		// negative value, >> rounds down, so -5 becomes -3.
		int nMoveX = bFlip ? nMsgExtendW >> 1 : -(nMsgExtendW >> 1);
		
		vSetPos.x += nMoveX;
		vSetPos.y += nMsgExtendH >> 1;
		
		transform.localPosition = vSetPos;
		baloonSpr.color = baseCol;
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public void open()
	{
		vScale = Vector3.zero;
		twScale.setup(TweenValue.E_FunctionType.BACK,
		              EasingBase.E_EasingType.OUT,
		              Vector3.zero,
		              Vector3.one,
		              MSG_OPEN_TIME);
		
		ePhase = E_Phase.OPEN;
	}
	
	public void close()
	{
		// Ignored while idle, opening or already closing, so the sound and the close callback
		// happen once per open.
		if(ePhase != E_Phase.WAIT_INPUT)
		{
			return;
		}
		Singleton<SoundManager>.getInstance().playSe(3,false);
		
		vScale = Vector3.one;
		twScale.setup(TweenValue.E_FunctionType.CUBIC,
		              EasingBase.E_EasingType.IN,
		              Vector3.one,
		              Vector3.zero,
		              MSG_CLOSE_TIME);
		
		ePhase = E_Phase.CLOSE;
	}

	#endregion PUBLIC_METHOD
}
