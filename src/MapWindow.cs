/*
 * Builds and runs one scrollable stage-select map for the current stage. setUp stores its inputs
 * and starts an asset bundle download; checkLoad is then polled until the bundle is ready, builds
 * the map, its buttons and the face icons, and frees the bundle. After that, upDate is called each
 * frame and acts on nSceen: in the none scene it drags the map with the pointer and slides it on
 * after release, the star-effect scene advances one highlighted stage button, and the move-effect
 * scene walks the player's face icon to its target before opening follow-up windows. Pointer input
 * arrives through mouseButtonDown and mouseButtonUp, directly or through press and release
 * listeners on the map's UIMessage components. Button clicks are forwarded to StageSelect and are
 * mostly ignored while bChangeMap is set or a clear or unlock effect is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapWindow
{
	/// <summary>
	/// Frames of sliding started by mouseButtonUp; setDasei counts down from this value and uses it
	/// so the divisor grows from 1 to DASEI_COUNT_MAX.
	/// </summary>
	private const int DASEI_COUNT_MAX = 30;		//滑り処理の最大カウント
	/// <summary>
	/// The icon's per-frame step is the start-to-end distance divided by this count.
	/// </summary>
	private const int ICON_MOVE_FRAME = 40;		//顔アイコンが移動にかかる時間
	/// <summary>
	/// Indices into aryArrowButton.
	/// </summary>
	private const int ARROW_UP = 0;				//上矢印
	private const int ARROW_DOWN = 1;			//下矢印
	/// <summary>
	/// The current stage is appended as three digits, so stage 2 uses this prefix followed by
	/// "002".
	/// </summary>
	private const string ASSET_NAME = "kn_03prfselectmap";
	
	// facebook用
	private const int FACE_MY_ICON_SIZE = 40;				// 自分の顔アイコンのサイズ
	private const int FACE_FRIEND_ICON_SIZE = 30;			// 友達の顔アイコンのサイズ	
	/// <summary>
	/// Unlock-stage friend icons are stacked downward from this point, each UNLOCK_FRIEND_DIFF
	/// lower, so the third (i = 2) sits at y = 1310 - 104 = 1206.
	/// </summary>
	private const float UNLOCK_FRIEND_X = -180f;			// 開放ステージに表示する友達の顔アイコンの位置
	private const float UNLOCK_FRIEND_Y = 1310f;			
	private const float UNLOCK_FRIEND_DIFF = 52f;

	/// <summary>
	/// Root created in makeObject; the map asset and all icons are parented to it, and moving its
	/// localPosition scrolls the map.
	/// </summary>
	private GameObject mainMapGo = null;

	/// <summary>
	/// Button_UnLock object under StageButton; its position is also a start or end point for the
	/// face icon.
	/// </summary>
	private GameObject unlockIconGo = null;	
	private GameObject myFaceIconGo = null;		//自分のFaceIcon

	/// <summary>
	/// The 15 stage button objects; index = level within the stage minus one.
	/// </summary>
	private GameObject[] aryLevelBtnGo = null;

	private StageSelect stageSelect = null;
	private MapPosition mapPosition = null;

	private StageButton[] aryLevelButton = null;
	private UnLockButton unlockButton = null;
	private ArrowButton[] aryArrowButton = null;

	/// <summary>
	/// Set on press and after each drag step so that map position = pointer position + offset.
	/// </summary>
	private Vector3 vec3Offset = Vector3.zero;			//マウスクリック位置とmapの座標間のズレ
	/// <summary>
	/// Pointer position from the last drag frame; mouseButtonUp subtracts it to get the release
	/// speed.
	/// </summary>
	private Vector3 vec3BeforeMousePos = Vector3.zero;	//前のフレームのマウス座標
	/// <summary>
	/// Start position given to setUp; makeObject may replace y and always sets x to 0.
	/// </summary>
	private Vector3 vec3MapPos = Vector3.zero;			//地図ごとのポジション

	/// <summary>
	/// One tenth of the pointer movement in the last frame before release.
	/// </summary>
	private float nMoveMouseDistX = 0.0f;				//マウスX軸の移動量
	private float nMoveMouseDistY = 0.0f;				//マウスY軸の移動量
	/// <summary>
	/// Remaining slide frames; a non-zero value means setDasei is still moving that axis.
	/// </summary>
	private float nDaseiCountX = 0.0f;					//マウスドラグ開放移動用カウント(X)
	private float nDaseiCountY = 0.0f;					//マウスドラグ開放移動用カウント(Y)	
	/// <summary>
	/// Overall level; ((n - 1) % 15) + 1 turns it into the slot within a stage, e.g. 17 gives 2.
	/// </summary>
	private int nUserLevel = 0;							//ユーザーのレベル
	/// <summary>
	/// Set when nPlatForm is 0; horizontal drag and slide are then disabled.
	/// </summary>
	private bool bPcPlatform = false;					//プラットフォーム PC:true

	private bool bIsLoaded = false;
	private bool bIsError = false;

	/// <summary>
	/// True until makeObject finishes, and again after arrowButtonClick; while set, upDate does not
	/// move the map and clicks are ignored.
	/// </summary>
	private bool bChangeMap = true;						//地図の切り替え

	/// <summary>
	/// Cleared by clickChip and clickUnlockBtn, so a button click ends the drag and the following
	/// mouseButtonUp starts no slide.
	/// </summary>
	private bool bMapClick = false;						//マウスがクリックされたかどうか

	/// <summary>
	/// Chooses the upDate branch; set by setFacebookIcon, sceneStarEffect, sceneMoveEffect and the
	/// end of moveIcon.
	/// </summary>
	private E_SCEAN nSceen = E_SCEAN.SCEAN_NONE;
	/// <summary>
	/// Chosen in setLevelButton; null when no button is highlighted.
	/// </summary>
	private StageButton starEffeButton = null;			//光るボタン
	/// <summary>
	/// Frames moveIcon has run; makeObject resets it to 0.
	/// </summary>
	private int nIconMoveCnt = 0;						//顔アイコンの動きカウント用
	/// <summary>
	/// Per-frame icon step set in setFacebookIcon.
	/// </summary>
	private float nIconDiffPosX = 0.0f;					//顔アイコンのX座標差分
	private float nIconDiffPosY = 0.0f;					//顔アイコンのY座標差分
	
	// フレンド空き面用
	private DataGetFriendLevelStatus friendLevelStatus = null;
	
	private enum E_SCEAN : int
	{
		SCEAN_NONE			= 0,
		SCEAN_STAR_EFFECT	= 1,			//星エフェクト
		SCEAN_MOVE_EFFECT	= 2,			//アイコン移動エフェクト
	}
	
	public bool IsLoaded
	{
		get { return bIsLoaded; }
	}
	
	
	public bool IsError
	{
		get { return bIsError; }
	}

	/// <summary>
	/// マップ初期化
	/// </summary>
	/// <param name="stageSelect">ステージセレクト</param>
	/// <param name="posionMap">マップポジション</param>
	/// <param name="nUserLevel">ユーザーのレベル</param>
	/// <param name="levelInfo">プレイ済みのステージ情報</param>
	/// <param name="friendLevelStatus"> 友達の挑戦状況のデータ </param>
	/// <param name="mapPosition">マップごとの移動リミット</param>
	/// <param name="nPlatForm">プラットフォーム PC(0)</param>
	public void setUp( StageSelect stageSelect, Vector3 posionMap, int nUserLevel
		, DataGetLevelInfo levelInfo, DataGetFriendLevelStatus friendLevelStatus, MapPosition mapPosition, int nPlatForm )
	{	
		// Reset so that checkLoad polls the new download instead of reporting a previous result.
		bIsLoaded = false;
		bIsError = false;

		this.stageSelect = stageSelect;
		vec3MapPos = posionMap;
		this.nUserLevel = nUserLevel;
		this.friendLevelStatus = friendLevelStatus;
		this.mapPosition = mapPosition;
		if ( nPlatForm == 0 )
		{
			bPcPlatform = true;
		}

		LoadObject load = Singleton<LoadObject>.getInstance();
		load.showLoad();

		AssetBundleManager bundleManager = Singleton<AssetBundleManager>.getInstance();
		// checkLoad waits on the bundle manager until this download reports loaded, and only then
		// builds the map.
		bundleManager.downloadAssetBundle( ASSET_NAME + stageSelect.getCurrentStage().ToString( "000" ) );
	}

	/// <summary>
	/// ステージボタンクリック時
	/// </summary>
	/// <param name="nPlayLevel">遊ぶレベル</param>
	public void clickChip( int nPlayLevel )
	{
		// Ends any drag so that releasing on the button does not make the map slide.
		bMapClick = false;
		// The start window opens only when the map is settled and no clear or unlock effect runs;
		// the sound plays in every case.
		if ( !bChangeMap
			&& !stageSelect.getSys().ClearEffect
			&& !stageSelect.checkUnlockEffect() )
		{
			stageSelect.showStartWindow( nPlayLevel );
		}

		SoundManager sound = Singleton<SoundManager>.getInstance();
		sound.playSe( (int)SoundManager.E_SeId.LEVEL_SELECT , false , 1.0f , 1.0f , 0.0f);
	}

	public void clickUnlockBtn()
	{
		bMapClick = false;
		// On the last level the coming-soon window replaces the lock check.
		if(stageSelect.checkLastLevel())
		{
			stageSelect.showComingSoonWindow();
		}
		else
		{
			// ロックの開放を監視(ロック解除の条件が「図鑑を埋める」「特定アイテムを集める等」の場合
			// 全てのレベルをクリアした時のみ、ボタンが押せ、開放状況をサーバに送る)
			stageSelect.reqCheckLevelLock();
		}
	}

	/// <summary>
	/// マップ位置取得
	/// </summary>
	/// <returns>マップ位置</returns>
	public Vector3 getMapPosition()
	{
		// mainMapGo exists only after checkLoad has built the map.
		return mainMapGo.transform.localPosition;
	}

	/// <summary>
	/// マウスクリック開始
	/// </summary>
	public void mouseButtonDown()
	{ 
		if ( !stageSelect.getSys().ClearEffect
			&& !stageSelect.checkUnlockEffect() )
		{
			bMapClick = true;
			nDaseiCountX = 0.0f;
			nDaseiCountY = 0.0f;
			// Keeps the grabbed point under the pointer: map y 200 with pointer y 50 gives offset
			// 150, so moving the pointer to 80 puts the map at 230.
			vec3Offset =  mainMapGo.transform.localPosition - Singleton<InputDeviceManager>.getInstance().getInputPos();
		}
	}

	/// <summary>
	/// マウスクリック終了
	/// </summary>
	public void mouseButtonUp()
	{
		if ( bMapClick )
		{
			// 最後のフレームのマウス移動量から滑りの移動量を求める
			nMoveMouseDistY = ( Singleton<InputDeviceManager>.getInstance().getInputPos().y - vec3BeforeMousePos.y ) / 10.0f;
			if ( nMoveMouseDistY != 0.0f )
			{
				nDaseiCountY = DASEI_COUNT_MAX;
			}
			// Horizontal slide only off PC, matching moveMap.
			if ( !bPcPlatform )
			{
				nMoveMouseDistX = ( Singleton<InputDeviceManager>.getInstance().getInputPos().x - vec3BeforeMousePos.x ) / 10.0f;
				if ( nMoveMouseDistX !=0.0f )
				{
					nDaseiCountX = DASEI_COUNT_MAX;
				}
			}
		}
		bMapClick = false;
	}

	/// <summary>
	/// 矢印ボタンクリック
	/// </summary>
	/// <param name="bUp">上矢印か下矢印</param>
	public void arrowButtonClick( bool bUp )
	{
		if ( !bChangeMap 
			&& !stageSelect.getSys().ClearEffect
			&& !stageSelect.checkUnlockEffect() )
		{
			// Set before the request so further clicks and dragging are blocked; only makeObject
			// clears it again.
			bChangeMap = true;
	     	stageSelect.arrawChangeMap( bUp );
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void destroy()
	{
		if( null != mainMapGo )
		{
			// Destroying the root also removes the map asset, buttons and icons parented to it.
			GameObject.Destroy( mainMapGo.gameObject ); 
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void upDate()
	{
		switch( nSceen )
		{
			//シーン：なし
			case E_SCEAN.SCEAN_NONE:
				// Dragging first, then sliding; both stop while the map is changing.
				if ( !bChangeMap )
				{
					moveMap();
					setDasei();
				}
				break;

			//シーン：ボタンの光るエフェクト
			case E_SCEAN.SCEAN_STAR_EFFECT:
				
				// This branch never changes nSceen; leaving the star scene needs sceneMoveEffect.
				if ( starEffeButton != null )
				{
					starEffeButton.update();
				}
				
				break;

			//シーン：アイコン移動エフェクト
			case E_SCEAN.SCEAN_MOVE_EFFECT:
				moveIcon();
				break;
		}
	}

	/// <summary>
	/// ロックされているバーの鍵解除を行う
	/// </summary>
    public void releaseUnlockButton()
    {
		// unlockButton exists only when makeObject reached setUnLockButton, i.e. for stages up to
		// the arrival stage.
		unlockButton.setEnable( false );
		unlockButton.releaseLock();
    }

	/// <summary>
	/// 星光るシーンへ設定
	/// </summary>
	public void sceneStarEffect()
	{
		nSceen = E_SCEAN.SCEAN_STAR_EFFECT;
	}

	/// <summary>
	/// 顔アイコン移動シーンへ設定
	/// </summary>
	public void sceneMoveEffect()
	{
		nSceen = E_SCEAN.SCEAN_MOVE_EFFECT;
	}

	/// <summary>
	/// 地図切り替えフラグ取得
	/// </summary>
	/// <returns>地図切り替えフラグ(true:切り替え中)</returns>
	public bool getChangeMapFlg()
	{
		return bChangeMap;
	}

	/// <summary>
	/// ボタン押下時
	/// </summary>
	/// <param name="message">UI情報</param>
	private void onButtonPress(  UIMessage message, object param )
	{
		// Attached by mapAddEvent to every UIMessage in the map, so pressing any of them can start
		// a drag.
		if ( !stageSelect.getSys().ClearEffect
			&& !stageSelect.checkUnlockEffect() )
		{
			mouseButtonDown();
		}
	}

	/// <summary>
	/// ボタン押下終了時
	/// </summary>
	/// <param name="message">UI情報</param>
	private void onButtonRelease( UIMessage message, object param )
	{
		if ( !stageSelect.getSys().ClearEffect
			&& !stageSelect.checkUnlockEffect() )
		{
			mouseButtonUp();
		}
	}

	/// <summary>
	/// ゲームオブジェクトを作成する
	/// </summary>
	private void makeObject()
	{
		// Removes the previous map root so a rebuild does not stack maps.
		destroy();
		mainMapGo = Singleton<GUIManager>.getInstance().createGameObject( "SelectMap" , Vector3.zero, AccessInstance<Configure>.getComponent().getAnchor().transform );
		// Instantiates the downloaded map under the new root; the bundle must still be in memory,
		// which is why checkLoad frees it only afterwards.
		GameObject objMap = Singleton<AssetBundleManager>.getInstance().createObject( ASSET_NAME + stageSelect.getCurrentStage().ToString( "000" ) , mainMapGo.transform );
		mapAddEvent( objMap );

		// After a clear or on the first build, the map scrolls to the height of the user's slot,
		// e.g. level 17 gives slot 2.
		if ( stageSelect.getSys().ClearEffect || stageSelect.checkFirstMakeMap() )
		{	
			int nStage = ( ( nUserLevel - 1 ) % 15 ) + 1;
			vec3MapPos.y = mapPosition.getClearMapHeight( nStage ) ;
		}
		vec3MapPos.x = 0.0f;
		mainMapGo.transform.localPosition = vec3MapPos;

		//矢印ボタン作成
		setArrowButton( objMap );

		// Order matters: makeStageButton fills aryLevelBtnGo and unlockIconGo, which the icon and
		// button setup steps below all read.
		if ( stageSelect.getCurrentStage() <= stageSelect.getArrivalStage() )
		{
			makeStageButton( objMap );

			//ここから顔アイコンの生成
			setFacebookIcon();

			setLevelButton();
			setUnLockButton();

			// フレンドの顔アイコン処理
			if ( friendLevelStatus != null )
			{
				setFriendFacebookIcon( friendLevelStatus.friend_info );
				setUnlockFriendFacebookIcon( friendLevelStatus.unlock_info );
			}
		}
		else if ( stageSelect.getCurrentStage() <= OpenStageData.OpenStage )
		{
			GameObject objStageBtn = objMap.transform.Find( "StageButton" ).gameObject;
			objStageBtn.SetActive( false );
		}

		

		// Clears drag, slide and icon state from any previous map; clearing bChangeMap enables
		// input.
		bMapClick = false;
		bChangeMap = false;
		nIconMoveCnt = 0;
		nMoveMouseDistX = 0;
		nMoveMouseDistY = 0;
		nDaseiCountX = 0;
		nDaseiCountY = 0;
	}

	/// <summary>
	/// 地図イベント監視
	/// </summary>
	/// <param name="objMap">地図オブジェクト</param>
	private void mapAddEvent( GameObject objMap )
	{
		// This overload finds only active UIMessage components, and it runs before the stage
		// buttons can be hidden.
		UIMessage[] aryUI = objMap.GetComponentsInChildren<UIMessage>();
		foreach ( UIMessage ui in aryUI )
		{
			ui.addEventListener( UIMessage.E_Event.PRESS, new UIMessage.EventHandler( this.onButtonPress ) );
			ui.addEventListener( UIMessage.E_Event.RELEASE, new UIMessage.EventHandler( this.onButtonRelease ) );
		}
	}

	/// <summary>
	/// ステージボタン情報作成
	/// </summary>
	/// <param name="objMap">地図オブジェクト</param>
	private void makeStageButton( GameObject objMap )
	{
		aryLevelBtnGo = new GameObject[15];
		for ( int cnt = 0; cnt < 15; cnt++ )
		{
			// The asset must contain StageButton/Button_001 to Button_015.
			aryLevelBtnGo[cnt] = objMap.transform.Find( "StageButton/Button_" + ( cnt + 1 ).ToString( "000" ) ).gameObject;
		}
		unlockIconGo = objMap.transform.Find( "StageButton/Button_UnLock" ).gameObject;
	}

	/// <summary>
	/// 顔アイコン設定
	/// </summary>
	private void setFacebookIcon()
	{
		// Slot of the user's level within the stage, e.g. level 17 gives 2.
		int nStage = ( ( nUserLevel - 1 ) % 15 ) + 1;
		Vector3 vec3Place = new Vector3();

		//マネージャ取得
		FacebookManager facebookManager = Singleton<FacebookManager>.getInstance();
		
		// Object取得
		myFaceIconGo = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/03_Select/KN_03PrFaceBookIcon", mainMapGo.transform );
		
		// The prefab must hold Icon/Face and Icon/defoFace.
		Transform iconTrans = myFaceIconGo.transform.Find( "Icon" );
		GameObject faceObject = iconTrans.transform.Find( "Face" ).gameObject;

		// When logged in, the remote image replaces the default face; otherwise the Face object is
		// hidden and the default stays.
		if ( facebookManager.isLogin )
		{
			// アイコンを重ねて表示
			iconTrans.transform.Find( "defoFace" ).gameObject.SetActive( false );
			GUIManager guiManager = Singleton<GUIManager>.getInstance();
			FacebookIcon faceIcon = guiManager.createFacebookIcon( "FaceIcon", iconTrans, faceObject, 
				stageSelect.getSys().LoginInfo.img_url, stageSelect.getSys().GetUserId.user_id, true, true  );
			faceIcon.setSize( FACE_MY_ICON_SIZE, FACE_MY_ICON_SIZE );		
		}
		else
		{
			faceObject.SetActive(false);
		}

		if ( stageSelect.getSys().ClearEffect )
		{
			float endX = 0.0f;
			float endY = 0.0f;
			// clearF 0: start at the previous level's button (slot 2 starts at Button_001), run
			// the star scene, then end at the new level's button; otherwise start at the cleared
			// level's button and end at the unlock icon.
			if ( stageSelect.getSys().UserInfo.clearF == 0 )
			{
				//星エフェクト用のステージボタンの位置から開始
				vec3Place = aryLevelBtnGo[nStage - 2].transform.localPosition;
				nSceen = E_SCEAN.SCEAN_STAR_EFFECT;

				//終了座標
				endX = aryLevelBtnGo[nStage - 1].transform.localPosition.x;
				endY = aryLevelBtnGo[nStage - 1].transform.localPosition.y;
			}
			else
			{
				//クリアしたボタンの位置から開始
				vec3Place = aryLevelBtnGo[nStage - 1].transform.localPosition;
				// In this case moveIcon runs only once sceneMoveEffect is called.
				nSceen = E_SCEAN.SCEAN_NONE;
				//終了座標
				endX = unlockIconGo.transform.localPosition.x;
				endY = unlockIconGo.transform.localPosition.y;
			}

			//X、Y座標の移動量を設定する
			nIconDiffPosX = (endX - vec3Place.x ) / ICON_MOVE_FRAME;
			nIconDiffPosY = (endY - vec3Place.y ) / ICON_MOVE_FRAME;
		}
		else
		{
			// Without a clear, the icon shows only on the arrival stage: on the unlock icon when
			// clearF is 1, else on the user's level button.
			if ( stageSelect.getCurrentStage() == stageSelect.getArrivalStage() )
			{
				if ( stageSelect.getSys().UserInfo.clearF == 1 )
				{
					vec3Place = unlockIconGo.transform.localPosition;
				}
				else
				{
					vec3Place = aryLevelBtnGo[nStage - 1].transform.localPosition;
				}
			}
			else
			{
				myFaceIconGo.SetActive( false );
			}

			nSceen = E_SCEAN.SCEAN_NONE;
		}

		// The icon sits 100 units above its anchor; hidden icons are placed from the zero vector.
		myFaceIconGo.transform.localPosition = new Vector3( vec3Place.x , vec3Place.y + 100.0f, 0.0f );

	}

	/// <summary>
	/// 端末にいるフレンドの顔アイコン表示処理
	/// </summary>
	private void setFriendFacebookIcon( List<DataGetFriendLevelStatus.DataFriendInfo> friend_info )
	{
		// 表示面の確認
		int levelLow = 15 * ( stageSelect.getCurrentStage() - 1 ) + 1;
		// Levels on this map, e.g. stage 3 covers 31 to 45; friends outside it get no icon.
		int levelHigh = 15 * ( stageSelect.getCurrentStage() - 1 ) + 15;
		
		for ( int i = 0 ; i < friend_info.Count ; i++ )
		{	
			if ( levelLow <= friend_info[i].user_level &&
				 friend_info[i].user_level <= levelHigh )
	        {
				int nStage = ( ( friend_info[i].user_level - 1 ) % 15 ) + 1;
				
				// Object取得
				GameObject itemObject = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/03_Select/KN_03PrfFriendIcon", mainMapGo.transform );
				Transform iconTrans = itemObject.transform.Find( "Icon" );
				GameObject faceObject = iconTrans.transform.Find( "Face" ).gameObject;
 				GUIManager guiManager = Singleton<GUIManager>.getInstance();

 				FacebookIcon faceIcon = guiManager.createFacebookIcon( "FaceIcon", iconTrans, faceObject, friend_info[i].img_url, friend_info[i].user_id, true, true    );
 				faceIcon.setSize( FACE_FRIEND_ICON_SIZE, FACE_FRIEND_ICON_SIZE );		
				// 配置
				Vector3 vec3Place = aryLevelBtnGo[nStage - 1].transform.localPosition;
				// Placed 60 units right of the friend's level button; friends on the same level
				// share one position.
				itemObject.transform.localPosition = new Vector3( vec3Place.x + 60f , vec3Place.y , 0f );
			}
		}
	}

	/// <summary>
	/// 開放ステージ表示処理
	/// </summary>
	/// <param name="unlock_info"></param>
	private void setUnlockFriendFacebookIcon( List<DataGetFriendLevelStatus.DataUnlockInfo> unlock_info )
	{
		// 開放ステージの場合はアイコンの表示用のObjectを追加できないので左上に表示する
		for ( int i = 0 ; i < unlock_info.Count ; i++ )
		{	
			// Object取得
			GameObject iconObject = Singleton<GUIManager>.getInstance().createPrefabForNGUI( "UI/Common/03_Select/KN_03PrfUnlockFriendIcon", mainMapGo.transform );
			// One icon per entry, stacked with no limit on their count.
			iconObject.transform.localPosition = new Vector3( UNLOCK_FRIEND_X , UNLOCK_FRIEND_Y - ( i * UNLOCK_FRIEND_DIFF )  , 0f );
			
			Transform iconTrans = iconObject.transform.Find( "Icon" );
			GameObject faceObject = iconTrans.transform.Find( "Face" ).gameObject;
			GUIManager guiManager = Singleton<GUIManager>.getInstance();
			FacebookIcon faceIcon = guiManager.createFacebookIcon( "FaceIcon", iconTrans, faceObject, 
				unlock_info[i].img_url, unlock_info[i].user_id, true, true );
			
			faceIcon.setSize( FACE_FRIEND_ICON_SIZE, FACE_FRIEND_ICON_SIZE );			
		}
	}

	/// <summary>
	/// ステージ部分ボタン設定
	/// </summary>
	private void setLevelButton()
	{
		aryLevelButton = new StageButton[15];
		//15個のステージボタンがあるのでループする
		for ( int cnt = 0; cnt < 15; cnt++)
		{
			//ボタンのレベルを算出する
			int nLevel = cnt + 1 + 15 * ( stageSelect.getCurrentStage() - 1 ) ;

			aryLevelButton[cnt] = new StageButton();

			//光らせるボタン
			bool bFlg = false;

			int nStage = ( ( nUserLevel - 1 ) % 15 ) + 1;
			// Picks the same button setFacebookIcon starts from: the previous level's when clearF
			// is 0, else the level's own.
			if (stageSelect.getSys().ClearEffect )
			{
				if (stageSelect.getSys().UserInfo.clearF == 0)
				{
					if ( cnt == nStage - 2 )
					{
						bFlg = true;
						starEffeButton = aryLevelButton[cnt];
					}
				}
				else
				{
					if ( cnt == nStage - 1 )
					{
						bFlg = true;
						starEffeButton = aryLevelButton[cnt];
					}
				}
			}

			//ステージボタン作成を行うため、その使用に必要な情報を渡して初期化を行う
			aryLevelButton[cnt].init( this,
									  aryLevelBtnGo[cnt].transform,
									  nLevel,
									  stageSelect.getStarAchievement( nLevel ),
									  bFlg );
			
			//押せるボタンを設定する
			if (stageSelect.getSys().UserInfo.clearF == 1 )
            {
				aryLevelButton[cnt].setEnable( true );
			}
			else
			{
				if ( nLevel <= nUserLevel )
				{
					if ( stageSelect.getSys().ClearEffect
						&& nLevel == nUserLevel )
					{
						aryLevelButton[cnt].setEnable( false );
					}
					else
					{
						aryLevelButton[cnt].setEnable( true );
					}
				}
				else
				{
					aryLevelButton[cnt].setEnable( false );
				}
			}
		}
	}

	/// <summary>
	/// アンロックボタン設定
	/// </summary>
	private void setUnLockButton()
	{
		unlockButton = new UnLockButton();
		unlockButton.init( this, unlockIconGo.transform );

		// Stages already passed show the lock released and the button disabled.
		if ( stageSelect.getCurrentStage() < stageSelect.getArrivalStage() )
		{
			unlockButton.setEnable( false );
			unlockButton.releaseLock();
		}
		else if (stageSelect.getSys().UserInfo.clearF == 0 )
		{
			unlockButton.setEnable( false );
		}
		else if ( stageSelect.getSys().ClearEffect )
		{
			unlockButton.setEnable( false );
		}
		//TGS版ではボタンを無効にする
        else if (!VersionData.IsVersion(VersionData.E_VER.TGS))
        {
			unlockButton.setEnable( true );
        }
        else
        {
            unlockButton.setEnable(false);
        }
	}

	/// <summary>
	/// 矢印ボタン設定
	/// </summary>
	private void setArrowButton( GameObject objMap )
	{
		// An entry stays null when the asset has no matching arrow.
		aryArrowButton = new ArrowButton[2];
		//上矢印
		if (null != objMap.transform.Find("ArrowUp"))
		{
			aryArrowButton[ARROW_UP] = new ArrowButton();
			aryArrowButton[ARROW_UP].init(this, objMap.transform.Find("ArrowUp"), true);
		}
		//下矢印
		if (null != objMap.transform.Find("ArrowDown"))
		{
			aryArrowButton[ARROW_DOWN] = new ArrowButton();
			aryArrowButton[ARROW_DOWN].init(this, objMap.transform.Find("ArrowDown"), false);
		}

        SystemInstance system = AccessInstance<SystemInstance>.getComponent();
        int level = system.UserInfo.userLevel;
        int addLevel = 15;

        //ユーザーのレベルから、プレイ可能な面の最大値を算出する
        int maxStage = (level % addLevel == 0 && level != 0) ? level / addLevel : level / addLevel + 1;
        int stage = stageSelect.getCurrentStage();

		//プレイ可能な最大面の場合、上矢印を消す
		if ( stage >= maxStage )
		{	
			aryArrowButton[ARROW_UP].BtnGo.SetActive( false );
		}
	}

	/// <summary>
	/// 顔アイコンの移動処理
	/// </summary>
	private void moveIcon()
	{
		// Moves by the precomputed step each frame.
		nIconMoveCnt++;
		//X+Y座標を移動する
		myFaceIconGo.transform.localPosition = new Vector3( myFaceIconGo.transform.localPosition.x + nIconDiffPosX
																							, myFaceIconGo.transform.localPosition.y + nIconDiffPosY
																							, myFaceIconGo.transform.localPosition.z );

		// Ends after the counter passes ICON_MOVE_FRAME; clearing ClearEffect lifts the click and
		// drag guards.
		if ( ICON_MOVE_FRAME < nIconMoveCnt )
		{
			stageSelect.getSys().ClearEffect = false;
			nSceen = E_SCEAN.SCEAN_NONE;

			//エフェクト完了したのでSEを止める
			SoundManager sound = Singleton<SoundManager>.getInstance();
			sound.stopSe( (int)SoundManager.E_SeId.ICON_MOVE );

			//アップデートチェック
			//TGS版ではアップデートメッセージを表示しない
			if ( stageSelect.updateCheck() )
			{
                if (!VersionData.IsVersion(VersionData.E_VER.TGS))
                {
				    stageSelect.showUpdateMessage();
                }
			}
			else
			{
				if (stageSelect.getSys().UserInfo.clearF == 0)
				{
					// The newly reached level's button, left disabled by setLevelButton, becomes
					// playable and changes design.
					int nStage = ( ( nUserLevel - 1 ) % 15 ) + 1;
					aryLevelButton[nStage-1].setEnable( true );	
					aryLevelButton[nStage-1].designChange();

                    //アイテム開放処理
                    ItemUnlockData.Data [] aryItemUnlock = ItemUnlockData.getItemDataList();
							
                    for ( int cnt = 0; cnt < aryItemUnlock.Length; cnt++ )
                    {
                        // Items whose nLevelId + 1 equals the level open a window each, e.g. level
                        // 17 matches nLevelId 16.
                        if ( nUserLevel == aryItemUnlock[cnt].nLevelId + 1 )
                        {
                            uint itemId = aryItemUnlock[cnt].nItemId;
                            int itemType = aryItemUnlock[cnt].nItemType;
                                    
                            //アイテム開放ウィンドウを表示する
                            stageSelect.showItemUnlockWindow( itemId ,itemType );
                        }
                    }
				}
				else
				{
					// Same flow as clickUnlockBtn, started without a click.
					unlockButton.setEnable( true );
					if(stageSelect.checkLastLevel())
					{
						stageSelect.showComingSoonWindow();
					}
					else
					{
						stageSelect.reqCheckLevelLock();
					}
				}
			}
		}
	}

	/// <summary>
	/// マップ移動
	/// </summary>
	private void moveMap()
	{
		//クリックが押されているとき
		if ( bMapClick )
		{
		    // Target = pointer + offset from mouseButtonDown or the previous frame.
		    Vector3 mouse = Singleton<InputDeviceManager>.getInstance().getInputPos() + vec3Offset;
			//マウスの位置が変わっていたら
		    if ( vec3BeforeMousePos != Singleton<InputDeviceManager>.getInstance().getInputPos() )
		    {
				//上限スクロール制限
				if ( mouse.y <= mapPosition.MapUpLimit )
				{
					mouse.y = mapPosition.MapUpLimit;
				}
				//下限スクロール制限
				else if ( mouse.y >= mapPosition.MapDownLimit )
				{
					mouse.y = mapPosition.MapDownLimit;
				}

				//PCブラウザは横には動かさない
				if ( bPcPlatform )
				{
					mainMapGo.transform.localPosition = new Vector3( 0.0f, mouse.y, 0.0f );
					
				}
				else
				{
					//左限界スクロール制限
					if ( mapPosition.MapLeftLimit <= mouse.x )
					{
						mouse.x = mapPosition.MapLeftLimit;
					}
					//右限界スクロール制限
					else if ( mouse.x <= mapPosition.MapRightLimit )
					{
						mouse.x = mapPosition.MapRightLimit;
					}

					mainMapGo.transform.localPosition = new Vector3( mouse.x ,  mouse.y , 0.0f );
				}

				// Recomputed from the clamped position, so dragging back from a limit moves the
				// map at once instead of after the pointer returns.
				vec3Offset = mainMapGo.transform.localPosition - Singleton<InputDeviceManager>.getInstance().getInputPos() ;
		  }
		  // Stored every held frame for mouseButtonUp's speed.
		  vec3BeforeMousePos = Singleton<InputDeviceManager>.getInstance().getInputPos();
		}
	}

	/// <summary>
	/// 滑り処理
	/// </summary>
	private void setDasei()
	{
		float posY = mainMapGo.transform.localPosition.y;
		float posX = mainMapGo.transform.localPosition.x;

		//Y軸の滑りカウントが0でない場合
		if ( nDaseiCountY != 0 )
		{
			// Step = speed * 100 / frame number, so speed 3 moves 300, 150, 100 and so on over 30
			// frames.
			posY = ( mainMapGo.transform.localPosition.y + nMoveMouseDistY / ( DASEI_COUNT_MAX - ( nDaseiCountY ) +1 ) * 100 );

			// Hitting a limit clamps there and ends the slide on that axis.
			if ( posY < mapPosition.MapUpLimit )
			{
				//上限リミットを超えたら上限にして、移動量を全て0にする
				posY = mapPosition.MapUpLimit;
				nDaseiCountY = 0;
			}
			else if ( mapPosition.MapDownLimit < posY  )
			{
				//下限を超えた値の場合
				//下値にして移動量を0にする
				posY = mapPosition.MapDownLimit;
				nDaseiCountY = 0;
			}
			else
			{
				nDaseiCountY--;
			}
		}

		//X座標の移動量が0ではない場合
		if ( !bPcPlatform )
		{
			if ( nDaseiCountX != 0 )
			{
				posX = ( mainMapGo.transform.localPosition.x + nMoveMouseDistX / ( DASEI_COUNT_MAX - ( nDaseiCountX ) + 1 ) * 100 );
				
				if ( mapPosition.MapLeftLimit < posX )
				{
					posX = mapPosition.MapLeftLimit;
					nDaseiCountX = 0;
				}
				else if ( posX < mapPosition.MapRightLimit  )
				{
					posX = mapPosition.MapRightLimit;
					nDaseiCountX = 0;
				}
				else
				{
					nDaseiCountX--;
				}
			}
		
			// Written every frame, even when neither axis is sliding.
			mainMapGo.transform.localPosition = new Vector3( posX ,  posY , 0.0f );

		}
		else
		{
			// On PC x stays 0.
			mainMapGo.transform.localPosition = new Vector3( 0.0f ,  posY , 0.0f );
		}
	}

	/// <summary>
	/// ロードが終了しているかどうか
	/// </summary>
	/// <returns>ロードが終了しているかどうか</returns>
	public bool checkLoad()
	{
		// Once loaded, later calls return at once without rebuilding.
		if ( bIsLoaded )
		{
			return true;
		}

		AssetBundleManager bundleManager = Singleton<AssetBundleManager>.getInstance();
		if ( bundleManager.IsLoaded )
		{
			LoadObject load = Singleton<LoadObject>.getInstance();
			load.noShowLoad();

			// An error also returns true, so callers must check IsError before using the map.
			if ( bundleManager.IsError )
			{
				bIsError = true;
				bIsLoaded = true;
				return true;
			}

			makeObject();
			// Freed only after makeObject has instantiated from the bundle.
			bundleManager.removeMemory( ASSET_NAME + stageSelect.getCurrentStage().ToString( "000" ) );
			ResourceManager resourceManager = Singleton<ResourceManager>.getInstance();
			resourceManager.unLoadAssets();
			
			bIsLoaded = true;
		}
		return bIsLoaded;
	}

}
