/*
 * Builds and drives the stage select overlay: the daily, config, inbox, life and achievement
 * buttons, plus the life count and recovery timer. setUp must run first. It creates the prefab,
 * shifts each button by half the difference between the real screen size and the ScreenSetting
 * manual size, and registers onButtonClick on every UIMessage. update and updateLife refresh the
 * labels from the shared DataUserInfo, and onButtonClick passes clicks to the owning StageSelect
 * only while no map change or effect is running.
 */
using UnityEngine;
using ProjectCommon;

/// <summary>
/// UI.
/// </summary>
public class UiMenu
{
	// ------------------------------------------------------------
	// 公開メンバ変数

	// ------------------------------------------------------------
	// 限定公開メンバ変数

	// ------------------------------------------------------------
	// 非公開メンバ変数

	//親クラス
	private StageSelect stageSelect = null;

	//UI関連
	private GameObject objUi;
	/// <summary>
	/// Shows rest_times as mm:ss and is refreshed by setRestTime.
	/// </summary>
	private UILabel textTime;
	private UILabel textLife;
	private UIButton inboxBtn;
	private UIButton dailyBtn;
	
	/// <summary>
	/// ユーザー情報.
	/// </summary>
	private DataUserInfo useInfo;

	// ------------------------------------------------------------
	// 公開メソッド

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="stageSelect">.</param>
	public void setUp( StageSelect stageSelect, DataUserInfo useInfo, ScreenSetting set )
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		this.stageSelect = stageSelect;
		this.useInfo = useInfo;
		
		//UI読み込み
		objUi = guiMng.createPrefabForNGUI( "UI/Common/03_Select/KN_03PrfSelectUI", null,"SelectUI");
		
		//UIオブジェクトを取得
		GameObject heartBtn = objUi.transform.Find("dairy_btn").gameObject;
		GameObject settingBtn = objUi.transform.Find("config_btn").gameObject;
		GameObject inboxBtn = objUi.transform.Find("inbox_btn").gameObject;
		GameObject heartNumBtn = objUi.transform.Find("Life").gameObject;
		GameObject achievementBtn = objUi.transform.Find("Achievement_btn").gameObject;
		
		// In the TGS version the daily and inbox buttons are hidden.
		if (VersionData.IsVersion(VersionData.E_VER.TGS))
		{
			heartBtn.SetActive(false);
			inboxBtn.SetActive(false);
		}
		
		//パラメーターを取得
		UiSetData.Data dataHeart = UiSetData.PRF_PARAM.aDataList[0];
		UiSetData.Data dataSetting = UiSetData.PRF_PARAM.aDataList[1];
		UiSetData.Data dataInbox = UiSetData.PRF_PARAM.aDataList[2];
		UiSetData.Data dataHeartNum = UiSetData.PRF_PARAM.aDataList[3];
		UiSetData.Data dataAchievement = UiSetData.PRF_PARAM.aDataList[4];
		
		//HD対応座標計算
		SystemInstance sys = AccessInstance<SystemInstance>.getComponent();
		float dispOffsetX = sys.ScreenWidth - set.manualWidth;
		float dispOffsetY = sys.ScreenHeight - set.manualHeight;
		
		float difX = 0.0f;
		float difY = 0.0f;
		// Each offset stays 0 unless that screen dimension is positive.
		if ( 0.0f < sys.ScreenHeight)
		{
			difY = dispOffsetY/2.0f;
		}
		
		if ( 0.0f < sys.ScreenWidth)
		{
			// Half the extra width: a 1136-wide screen with a 960 manual width gives difX = 88.
			difX = dispOffsetX/2.0f;
		}

		
		//UIの座標設定
		heartBtn.transform.localPosition = new Vector3 (dataHeart.positionX + difX, dataHeart.positionY + difY, 0);
		// The signs differ per button: daily and inbox add both offsets, config subtracts both,
		// and life and achievement subtract x and add y.
		settingBtn.transform.localPosition = new Vector3 (dataSetting.positionX - difX, dataSetting.positionY - difY, 0);
		inboxBtn.transform.localPosition = new Vector3 (dataInbox.positionX + difX, dataInbox.positionY + difY, 0);
		heartNumBtn.transform.localPosition = new Vector3 (dataHeartNum.positionX - difX, dataHeartNum.positionY + difY, 0);	
		achievementBtn.transform.localPosition = new Vector3 ( dataAchievement.positionX - difX, dataAchievement.positionY + difY, 0);	

		Transform trLife = heartNumBtn.transform.Find("lifeNum");
		Transform trTime = heartNumBtn.transform.Find("time");
		this.inboxBtn = objUi.transform.Find("inbox_btn").GetComponent<UIButton>();
		// Looked up again by name to get the UIButton components that setInboxBtnEnabled and
		// enableDailyBtn toggle.
		this.dailyBtn = objUi.transform.Find("dairy_btn").GetComponent<UIButton>();
		this.textLife = trLife.GetComponent<UILabel>();
		this.textLife.text = this.useInfo.life.ToString();
		this.textTime = trTime.GetComponent<UILabel>();
		
		//ボタンの設定
		UIMessage[] ary = this.objUi.GetComponentsInChildren<UIMessage>();
		foreach( UIMessage mes in ary )
		{
			// Every UIMessage in the prefab gets onButtonClick, not just these five buttons; names
			// that match no case fall through the switch.
			mes.addEventListener( UIMessage.E_Event.CLICK, onButtonClick);
		}
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	public void update()
	{
		// Read again every frame, so changes other code makes to useInfo show up without extra
		// calls.
		this.textLife.text = this.useInfo.life.ToString();
		
		//復活時間を求める
		setRestTime();
	}
	
	/// <summary>
	/// 破棄処理.
	/// </summary>
	public void destroy()
	{
		GameObject.Destroy(this.objUi);
	}

	/// <summary>
	/// 残りの探索時間の表示をセット.
	/// </summary>
	private void setRestTime()
	{
		// The cast applies before the division, giving whole minutes, so 125 seconds shows as
		// 02:05.
		int min = (int)this.useInfo.rest_times/60;
		int sec = (int)this.useInfo.rest_times%60;
		this.textTime.text = min.ToString("00") + ":" + sec.ToString("00");
	}

	/// <summary>
	/// ボタンのクリック.
	/// </summary>
	protected void onButtonClick( UIMessage message, object param )
	{
		//Actionが起こせる状態かどうか
		if( !this.stageSelect.getChangeMapFlg() && !this.stageSelect.getSys().ClearEffect && !this.stageSelect.checkUnlockEffect()){
			//オブジェクトを取得
			GameObject ob = message.gameObject;
			
			//名前ごとに処理
			string name = ob.name;
			// Clicks are handled only when no map change, clear effect or unlock effect is in
			// progress; otherwise they are dropped.
			switch( name )
			{
				case "heart_btn":
					// In the TGS version this branch does nothing.
					if (!VersionData.IsVersion(VersionData.E_VER.TGS))
					{
						//ライフ無しなら
						if( this.useInfo.life <= 0 )
						{
							//ライフが空ウィンドウを表示
							this.stageSelect.showLifeNoWindow();
						//回復余地有りなら
						} else if( this.useInfo.life < this.useInfo.max_life )
						{
							//ライフ回復ウィンドウを表示
							this.stageSelect.showLifeSmallWindow();
						//ライフMAXなら
						} else
						{
							//全員ライフ回復ウィンドウ表示
							this.stageSelect.showLifeFullWindow();
						}
					}
					break;
				case "dairy_btn":
					// Opens the bonus only when StageSelect reports that it can still be received.
					if(this.stageSelect.isReceiveDailyBonus()){
						this.stageSelect.showDailyBonus();
					}
					break;
				case "inbox_btn":
					//InboxRequestWindow表示
					InboxRequestWindow.Param inboxParam = new InboxRequestWindow.Param(InboxRequestWindow.E_CallId.CALL_ID_CLICK_BTN);
					// This window is opened directly through WindowManager rather than through
					// StageSelect.
					Singleton<WindowManager>.getInstance().generateWindow(WindowManager.E_WindowType.INBOX_REQUEST_WINDOW, inboxParam, true);
					break;
				case "config_btn":
					this.stageSelect.showConfigWindow();
					break;
				case "Achievement_btn":
					this.stageSelect.showAchievementWindow();
					break;
			}
		}
	}

	/// <summary>
	/// INBOXボタン押下不能の切り替え.
	/// </summary>
	/// <param name="flg">boolean.</param>
	public void setInboxBtnEnabled(bool flg)
	{
		this.inboxBtn.isEnabled = flg;
	}
	
	public void enableDailyBtn(bool bFlg){
		dailyBtn.isEnabled=bFlg;
	}

	/// <summary>
	/// ライフの数を更新.
	/// </summary>
	public void updateLife(int lifeNum)
	{
		this.textLife.text = lifeNum.ToString();
		// Written back into the shared DataUserInfo so the next update() shows this value instead
		// of the old one.
		this.useInfo.life = lifeNum;	//メニューのインスタンスと同期
		setRestTime();		//復活残り時間更新
	}

	// ------------------------------------------------------------
	// 限定公開メソッド

	// ------------------------------------------------------------
	// 非公開メソッド
}
