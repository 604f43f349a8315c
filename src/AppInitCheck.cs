/*
 * Runs the startup data load as a phase machine that advances at most one step per frame in
 * updateScene. It applies any app version change, then reads the text tables bundled with the app.
 * It then waits for the asset bundle list and the pack downloader to initialise, downloads the
 * text pack and reads the downloaded tables. Each table is read as JSON through ResourceManager,
 * mapped with LitJson and handed to a static data class. At the end it hides the loading display
 * and either moves to the scene name passed in through ExParam or exits back to the scene that
 * manages it.
 */
using UnityEngine;
using LitJson;

public class AppInitCheck : SceneBase
{
	/// <summary>
	/// Argument given to this scene through sceneChange; startScene copies sNextScene only when it
	/// is non-empty.
	/// </summary>
	public class ExParam : EndResult{
		public string sNextScene = string.Empty;
		
		public ExParam(string sValue)
		{
			sNextScene = sValue;
		}
	}

	/// <summary>
	/// Phases run in declaration order, and ePhase starts at VERSION_CONVERT because it is the
	/// enum's first value. Each WAIT_ phase stays put until its manager reports ready.
	/// </summary>
	private enum E_PHASE{
		VERSION_CONVERT,
		LOAD_TEXTDATA_APP,
		WAIT_AS_INIT,
		WAIT_LOADER_INIT,
		WAIT_PACK_LOAD,
		LOAD_TEXTDATA,
		EXIT,
	}

	private E_PHASE ePhase;
	private string sNextScene;

	/// <summary>
	/// 初回実行
	/// </summary>
	public override void startScene()
	{
		// The loading display shown here stays up until the EXIT phase calls noShowLoad.
		Singleton<LoadObject>.getInstance().showLoad();

		// Exparam作成
		ExParam param = getIO<ExParam>();
		// 次のシーン作成
		if(param != null && ! string.IsNullOrEmpty(param.sNextScene))
		{
			// Stays null when there is no argument or the name is empty, which makes EXIT end the
			// scene through sceneExit instead of changing scene.
			sNextScene = param.sNextScene;
		}
	}
		
	/// <summary>
	/// 更新
	/// </summary>
	public override void updateScene()
	{
      	switch(ePhase){
		case E_PHASE.VERSION_CONVERT:
			appVersionConvert();
			ePhase = E_PHASE.LOAD_TEXTDATA_APP;
			break;
		case E_PHASE.LOAD_TEXTDATA_APP:
				loadTextDataApp();
				// The asset bundle list is started only after the bundled tables are read; the
				// next phase polls IsInit before the pack downloader is set up.
				Singleton<AssetBundleManager>.getInstance().listInit();
				ePhase = E_PHASE.WAIT_AS_INIT;
			break;
		case E_PHASE.WAIT_AS_INIT:
			if(Singleton<AssetBundleManager>.getInstance().IsInit){
				Singleton<PackFileManager>.getInstance().initDownloader();
				ePhase = E_PHASE.WAIT_LOADER_INIT;
			}
			break;
		case E_PHASE.WAIT_LOADER_INIT:
			if(Singleton<PackFileManager>.getInstance().IsInit){
				// Requested only once the downloader reports IsInit; WAIT_PACK_LOAD then polls
				// IsDownloaded before loadTextData reads the downloaded files.
				Singleton<PackFileManager>.getInstance().download(PackFileManager.PACK_TEXT);
				ePhase = E_PHASE.WAIT_PACK_LOAD;
			}
			break;
		case E_PHASE.WAIT_PACK_LOAD:
			if(Singleton<PackFileManager>.getInstance().IsDownloaded){
				ePhase = E_PHASE.LOAD_TEXTDATA;
			}
			break;
		case E_PHASE.LOAD_TEXTDATA:
			loadTextData();
			ePhase = E_PHASE.EXIT;
			break;
		case E_PHASE.EXIT:
			SceneBase.config.resetCheckTimer();
			Singleton<LoadObject>.getInstance().noShowLoad();
			// Boot and Logo both start this scene with "Title" as the next scene, so when coming
			// from them the else branch loads Title with bAsync set to true.
			if(string.IsNullOrEmpty(sNextScene))
			{
				//遷移先がない場合はSceneManager経由で管理元(ここではBoot)に返す
				sceneExit(new EndResult());
			}
			else
			{
				sceneChange(sNextScene,true,null);
			}
			break;
      	}
	
	}

	/// <summary>
	/// アプリのバージョン変更時の処理
	/// </summary>
	private void appVersionConvert()
	{
		// アプリバージョンが変更されていれば情報を変更
		if(VersionData.IsAppVersionUp)
		{
			// アプリ情報を更新
			VersionData.commonNewAppVerSave();
			// 前回のアプリバージョン情報を削除
			VersionData.clearBeforeInfo();
		}
	}

	/// <summary>
	/// アプリ同梱TextDataAssetのロード
	/// </summary>
	public static void loadTextDataApp()
	{
		// Reads tables shipped with the app through loadFileJsonApp; each table is skipped when
		// its file returns null.
		string jsonData = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();

		//カンナ設定
		jsonData = res.loadFileJsonApp("KannaSetting");
		if(jsonData != null)
		{
			KannaSetting.Data data = JsonMapper.ToObject<KannaSetting.Data>(jsonData);
			KannaSetting.setData(data);
		}
		
		// アイテムのアンロックレベルをセット
		jsonData = res.loadFileJsonApp("ItemUnlock");
		if(jsonData != null)
		{
			ItemUnlockData.DataList data = JsonMapper.ToObject<ItemUnlockData.DataList>(jsonData);
			ItemUnlockData.setData(data);

			//ユーザー情報にアンロック設定をセット
			for(int i = 0; i < data.aDataList.Length; ++i)
			{
				// Entry i of the unlock list is written to slot i of the user's stage_item list,
				// so the order in the file decides which stage item gets which unlock level, item
				// id and type.
				SceneBase.sys.UserInfo.stage_item[i].nUnLockLevel = data.aDataList[i].nLevelId;
				SceneBase.sys.UserInfo.stage_item[i].nItem_type_id = data.aDataList[i].nItemId;
				SceneBase.sys.UserInfo.stage_item[i].nClientItemType = data.aDataList[i].nItemType;
			}
		}
		
		// アプリ組み込み系メッセージデータ
		loadMessageData();

	}
	
	/// <summary>
	/// メッセージデータロード
	/// </summary>
	private static void loadMessageData()
	{
		string jsonData = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();

		// files and caches are parallel arrays, and the loop index chooses the list type. Index 0
		// is parsed as TutoRealMessageList into cache 100, index 1 as DialogMessageList into 400,
		// and any later index as MessageList, so "UIMessage" goes to 500. A new file needs a
		// matching cache number and, if its type differs, its own branch.
		string[] files = { "TutoRealMessage", "DialogMessage", "UIMessage" };
		int[] caches = {100, 400, 500}; // ファイル毎のキャッシュ番号
		
		int i = 0;
		foreach (string file in files)
		{
			jsonData = res.loadFileJsonApp(file);
			
			if(0 == i)
			{	// チュートリアル用　メッセージ
				TutoRealMessageList data = JsonMapper.ToObject<TutoRealMessageList>(jsonData);
				MessageData.setMessageData(caches[i], data.aDataList, true);		// 取得テキスト情報を渡す
			}
			else if (1 == i)
			{	// ダイアログ用　メッセージ
				DialogMessageList data = JsonMapper.ToObject<DialogMessageList>(jsonData);
				MessageData.setMessageData(caches[i], data.aDataList, true);		// 取得テキスト情報を渡す
			}
			else
			{	// UI用 メッセージ
				MessageList data = JsonMapper.ToObject<MessageList>(jsonData);
				MessageData.setMessageData(caches[i], data.aDataList, true);		// 取得テキスト情報を渡す
			}
			
			++i;
		}
	}

	/// <summary>
	/// 外部取得TextData管理ファイルのロード
	/// </summary>
	private void loadTextData()
	{
		string jsonData = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();
		// Reads downloaded files through loadFileJson, and the phase order calls it only after
		// IsDownloaded is true. Slot, item and episode data come first, then the open stage, share
		// and achievement tables, each skipped when its file returns null.
		loadSlotData();
		
		loadItemData();
		// エピソード系データロード
		loadEpisodeData();

		//ステージ開放設定
		jsonData = res.loadFileJson("OpenStageData");
		if(jsonData != null)
		{
			OpenStageData.DataList data = JsonMapper.ToObject<OpenStageData.DataList>(jsonData);
			OpenStageData.setData(data);
		}

		//FBシェアデータ
		jsonData = res.loadFileJson("FBShareData");
		if(jsonData != null)
		{
			FBShareData.DataList data = JsonMapper.ToObject<FBShareData.DataList>(jsonData);
			FBShareData.setData(data);
		}
				
		//実績データ
		jsonData = res.loadFileJson("AchievementData");
		if(jsonData != null)
		{
			AchievementData.DataList data = JsonMapper.ToObject<AchievementData.DataList>(jsonData);
			AchievementData.setData(data);
		}
	}
	
	/// <summary>
	/// スロットのデータファイルを読み込む
	/// </summary>
	private void loadSlotData()
	{
		ResourceManager res = Singleton<ResourceManager>.getInstance();
		string jsonData = string.Empty;

		//スロット演出設定
		jsonData = res.loadFileJson("SlotEffectData");
		if(jsonData != null)
		{
			SlotEffectData.DataList data = LitJson.JsonMapper.ToObject<SlotEffectData.DataList>(jsonData);
			SlotEffectData.setData(data);
		}
		//リーチ演出ウェイトデータ
		jsonData = res.loadFileJson("LizhiWeightData");
		if(jsonData != null)
		{
			LizhiWeightData.DataList data = LitJson.JsonMapper.ToObject<LizhiWeightData.DataList>(jsonData);
			LizhiWeightData.setData(data);
		}

		// チェリーボーナス
		jsonData = res.loadFileJson("BonusData");
		if(jsonData != null)
		{
			SlotBonusData.DataList data = LitJson.JsonMapper.ToObject<SlotBonusData.DataList>(jsonData);
			SlotBonusData.setData(data);
		}

		//相性のよいリールの停止絵柄データ
		ReelPatternData.createDataList();
	}
	
	/// <summary>
	/// アイテムのデータを読み込む
	/// </summary>
	public static void loadItemData()
	{
		// Public and static, so it can be called without a running AppInitCheck. It reads the
		// downloaded ItemData and does nothing when the file returns null.
		string jsonData = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();
		// ステージアイテムの設定
		jsonData = res.loadFileJson("ItemData");
		if(jsonData != null)
		{
			ItemData.DataList data = JsonMapper.ToObject<ItemData.DataList>(jsonData);
			ItemData.setData(data);
		}
	}
	
	

	/// <summary>
	/// 各所で必要なTextData情報ロード
	/// </summary>
	private void loadEpisodeData()
	{
		string jsonData = string.Empty;
		ResourceManager res = Singleton<ResourceManager>.getInstance();

		//ゲスト設定
		jsonData = res.loadFileJson("GuestCharaData");
		if(jsonData != null)
		{
			GuestCharaData.DataList data = JsonMapper.ToObject<GuestCharaData.DataList>(jsonData);
			GuestCharaData.setData(data);
		}

		// 物語系のメッセージ				
		string[] files = { "PrologueData", "EpilogueData" };
		// Prologue messages go to cache 700 and epilogue messages to 710, matched by position in
		// files.
		int[] caches = {700, 710}; // ファイル毎のキャッシュ番号
		int i = 0;

		foreach (string file in files)
		{
			jsonData = res.loadFileJson(file);
			StoryMessageList data = JsonMapper.ToObject<StoryMessageList>(jsonData);
			MessageData.setMessageData(caches[i], data.aDataList, true); // 取得テキスト情報を渡す
			++i;
		}
	}
}
