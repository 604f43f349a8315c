/*
 * Runs all game audio from one singleton: one music AudioSource shared by looping BGM and one-shot
 * jingles, plus five effect AudioSources picked per effect by a fixed port number. init builds the
 * listener and player objects and their sources, and update runs the jingle, BGM and effect ticks
 * in that order each frame. A BGM change fades the old track to zero through a Fader, and bgmTick
 * starts the queued track when that fade ends. A jingle takes over the music clip, and when asked,
 * jingleTick brings back the saved or replacement BGM after it finishes. Effects must be loaded
 * per category with loadSe or loadAllSe before playSe can find their clips.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// init must run before any other member, because the sources, the effect port array and the
/// defaults in systemInfo are all created or set there.
/// </summary>
public class SoundManager : Singleton<SoundManager> ,ISingleTon
{
	// 再生チャンネル数
	private const int CHANNEL_MAX = 5;
	// BGMフェード時間
	private const float BGM_FADER_TIME = 0.3f;
	// システム
	private SystemInfo systemInfo;
	/// MP3再生用
	private AudioSource mp3Src = null;

	/// <summary>
	/// One entry per channel, indexed by SeInfo.nPort; playing an effect overwrites whatever its
	/// port was playing, so effects that share a port cut each other off.
	/// </summary>
	private PlaySeInfo[] seSrc;

	//BGM
	private MP3PlayInfo bgmInfo = null;
	/// <summary>
	/// Set only while a fade-out started by playBgm is running; bgmTick moves it into bgmInfo when
	/// that fade ends.
	/// </summary>
	private MP3PlayInfo nextBgmInfo = null;	// フェードアウト後に再生
	/// <summary>
	/// Id of the last BGM actually started; EnableBGM uses it to compute the fade-in target, and it
	/// stays NONE until the first BGM plays.
	/// </summary>
	private SoundManager.E_BgmId eLastBgmId;
//フェードパラメーター
	private Fader bgmFader = null;	// null以外ならフェード

	// ジングル
	private E_JingleId eJingleId = E_JingleId.NONE;

	/// BGM再生再開するか？
	private bool bResumeBgm = false;
	/// <summary>
	/// While set, update skips every tick until fResumeTime has summed one second of frame time.
	/// </summary>
	private bool bResume = false;
	private float fResumeTime = 0;

	/// <summary>
	/// Becomes true once the music source's time has moved off zero, so jingleTick does not take a
	/// jingle that has not started yet as finished.
	/// </summary>
	private bool bPlayingJingle = false;

	// サウンドパス
	private readonly string SND_BASE_PATH = "Sound/";

	//再生オブジェクト群
	private GameObject listenerGo = null;
	private GameObject bgmGo = null;
	private GameObject seGo = null;


	// BGM
	private readonly MP3Info[] BGM_INFO_TBL = {
		new MP3Info(1.0f,false,""),				//NONE
		new MP3Info(1.0f,false,"Bgm/KN_Snd035_Title"),		//メインメニュー
		new MP3Info(1.0f,false,"Bgm/KN_Snd036_Puzzle01"),		//パズル用1
		new MP3Info(1.0f,false,"Bgm/KN_Snd037_Puzzle02"),		//パズル用2
		new MP3Info(1.0f,false,"Bgm/KN_Snd038_Story"),		//ストーリー
		new MP3Info(1.0f,false,"Bgm/KN_Snd039_lizhi"),		//リーズィードリーム
		new MP3Info(1.0f,false,"Bgm/KN_Snd047_clearbonus"),		//クリアボーナス
	};
	// JINGLE
	private readonly MP3Info[] JINGLE_INFO_TBL = {
		new MP3Info(1.0f,false,""),				//NONE
		new MP3Info(1.0f,false,"Jingle/KN_Snd040_slotsmallbonus"),				//スモールボーナス
		new MP3Info(1.0f,false,"Jingle/KN_Snd041_slotmiddlebonus"),			//ミディアムボーナス
		new MP3Info(1.0f,false,"Jingle/KN_Snd042_slotbigbonus"),				//ビックボーナス
		new MP3Info(1.0f,false,"Jingle/KN_Snd043_slotpremiumbonus"),			//プレミアムボーナス
		new MP3Info(1.0f,false,"Jingle/KN_Snd045_gameover"),		//ゲームオーバー
		new MP3Info(1.0f,false,"Jingle/KN_Snd046_normaclear"),			//ノルマクリア
		new MP3Info(1.0f,false,"Jingle/KN_Snd048_levelclearresult"),			//レベルクリア
		new MP3Info(1.0f,false,"Jingle/KN_Snd050_lizhihazure"),				//リズィディドリーム外れ
		new MP3Info(1.0f,false,"Jingle/KN_Snd051_lizhichancesound"),				//リズィディドリームチャンス
	};
	//SE_ファイルパステーブル
	private readonly SeInfo[] SE_INFO_TBL = {
	// 汎用SE
		new SeInfo(E_SeCategory.COMMON,0,0,0.0f,1.0f,0.0f,string.Empty),//NONE
		new SeInfo(E_SeCategory.COMMON,1,0,1.0f,1.0f,0.0f,"Se/KN_Snd001_windowpopup"),//WINDOW_POPUP
		new SeInfo(E_SeCategory.COMMON,2,0,1.0f,1.0f,0.0f,"Se/KN_Snd002_windowclose"),//WINDOW_CLOSE
		new SeInfo(E_SeCategory.COMMON,3,1,1.0f,1.0f,0.0f,"Se/KN_Snd003_click"),//BUTTON_CLICK
		new SeInfo(E_SeCategory.COMMON,4,2,1.0f,1.0f,0.0f,"Se/KN_Snd004_mouseover"),//MOUSE_OVER
		new SeInfo(E_SeCategory.COMMON,5,0,1.0f,1.0f,0.0f,"Se/KN_Snd005_dialoguepopup"),//DIALOG_POPUP
		new SeInfo(E_SeCategory.COMMON,6,0,1.0f,1.0f,0.0f,"Se/KN_Snd006_dialogueclose"),//DIALOG_CLOSE
	// レベルセレクト用SE
		new SeInfo(E_SeCategory.LEVEL_SELECT,7,1,1.0f,1.0f,0.0f,"Se/KN_Snd007_dailybonus_roulette"),//ROULETTE
		new SeInfo(E_SeCategory.LEVEL_SELECT,8,1,1.0f,1.0f,0.0f,"Se/KN_Snd008_levelchoosebottun"),//LEVEL_SELECT
		new SeInfo(E_SeCategory.LEVEL_SELECT,9,1,1.0f,1.0f,0.0f,"Se/KN_Snd009_clearstar"),//STAR_SHOW
		new SeInfo(E_SeCategory.LEVEL_SELECT,10,2,1.0f,1.0f,0.0f,"Se/KN_Snd010_playericonmove"),//ICON_MOVE
		new SeInfo(E_SeCategory.LEVEL_SELECT,11,1,1.0f,1.0f,0.0f,"Se/KN_Snd031_itemget"),//DAILY_BONUS
		new SeInfo(E_SeCategory.LEVEL_SELECT,12,1,1.0f,1.0f,0.0f,"Se/KN_Snd032_itemunlock"),//ITEM_UNLOCK
		new SeInfo(E_SeCategory.LEVEL_SELECT,13,3,1.0f,1.0f,0.0f,"Se/KN_Snd033_stageunlock"),//STAGE_UNROCK
		new SeInfo(E_SeCategory.LEVEL_SELECT,14,1,1.0f,1.0f,0.0f,"Se/KN_Snd034_playclick"),//PLAY_CLICK
	// メインゲーム用SE
		new SeInfo(E_SeCategory.GAME_MAIN,15,0,1.0f,1.0f,0.0f,"Se/KN_Snd011_puzzletap"),//PIECE_TAP
		new SeInfo(E_SeCategory.GAME_MAIN,16,1,1.0f,1.0f,0.0f,"Se/KN_Snd012_piecedrop"),//PIECE_DROP
		new SeInfo(E_SeCategory.GAME_MAIN,17,2,1.0f,1.0f,0.0f,"Se/KN_Snd013_piecedelete"),//PIECE_ERASE
		new SeInfo(E_SeCategory.GAME_MAIN,18,3,1.0f,1.0f,0.0f,"Se/KN_Snd014_SPpiecegenerate"),//SP_PIECE_GENERATE
		new SeInfo(E_SeCategory.GAME_MAIN,19,4,1.0f,1.0f,0.0f,"Se/KN_Snd015_slotstart"),//REEL_ROTATE_START
		new SeInfo(E_SeCategory.GAME_MAIN,20,4,1.0f,1.0f,0.0f,"Se/KN_Snd016_slotSPstart"),//SLOT_CHANCE
		new SeInfo(E_SeCategory.GAME_MAIN,21,4,1.0f,1.0f,0.0f,"Se/KN_Snd018_slottenpai"),//SLOT_TEMPAI
		new SeInfo(E_SeCategory.GAME_MAIN,22,4,1.0f,1.0f,0.0f,"Se/KN_Snd017_slotwheelstop"),//SLOT_STOP
		new SeInfo(E_SeCategory.GAME_MAIN,23,4,1.0f,1.0f,0.0f,"Se/KN_Snd019_slotpaying"),//SLOT_ITEM_OUT
		new SeInfo(E_SeCategory.GAME_MAIN,24,1,1.0f,1.0f,0.0f,"Se/KN_Snd020_shaketime"),//SHAKE_TIME
		new SeInfo(E_SeCategory.GAME_MAIN,25,1,1.0f,1.0f,0.0f,"Se/KN_Snd021_shakecomplete"),//SHAKE_TIME_FIN
		new SeInfo(E_SeCategory.GAME_MAIN,26,2,1.0f,1.0f,0.0f,"Se/KN_Snd022_piecesuffle"),//PIECE_SHUFFLE
		new SeInfo(E_SeCategory.GAME_MAIN,27,4,1.0f,1.0f,0.0f,"Se/KN_Snd023_starget"),	//GET_STAR
		new SeInfo(E_SeCategory.GAME_MAIN,28,4,1.0f,1.0f,0.0f,"Se/KN_Snd024_lizhimollypunch"),//MOLLY_PUNCH
		new SeInfo(E_SeCategory.GAME_MAIN,29,4,1.0f,1.0f,0.0f,"Se/KN_Snd025_lizhiemefire"),//EME_FIRE
		new SeInfo(E_SeCategory.GAME_MAIN,30,4,1.0f,1.0f,0.0f,"Se/KN_Snd026_lizhiboochijunp"),//BOOCHI_JUMP
		new SeInfo(E_SeCategory.GAME_MAIN,31,4,1.0f,1.0f,0.0f,"Se/KN_Snd027_lizhiboochipanelcrash"),//BOOCHI_CLUSH
		new SeInfo(E_SeCategory.GAME_MAIN,32,4,1.0f,1.0f,0.0f,"Se/KN_Snd028_lizhikettlebump"),//KETTLE_BOUND
		new SeInfo(E_SeCategory.GAME_MAIN,33,4,1.0f,1.0f,0.0f,"Se/KN_Snd029_lizhikettlecrash"),//KETTLE_CLUSH
		new SeInfo(E_SeCategory.GAME_MAIN,34,4,1.0f,1.0f,0.0f,"Se/KN_Snd030_lizhigreenonionthrough"),//CAKE_MOVE
		new SeInfo(E_SeCategory.GAME_MAIN,35,2,1.0f,1.0f,0.0f,"Se/KN_Snd_a_piecedrow1"),//PIECE_DRAW_1
		new SeInfo(E_SeCategory.GAME_MAIN,36,3,1.0f,1.0f,0.0f,"Se/KN_Snd_b_piecedrow2"),//PIECE_DRAW_2
		new SeInfo(E_SeCategory.GAME_MAIN,37,4,1.0f,1.0f,0.0f,"Se/KN_Snd_c_piecedrow3"),//PIECE_DRAW_3
		new SeInfo(E_SeCategory.GAME_MAIN,38,2,1.0f,1.0f,0.0f,"Se/KN_Snd_d_piecedrow4"),//PIECE_DRAW_4
		new SeInfo(E_SeCategory.GAME_MAIN,39,3,1.0f,1.0f,0.0f,"Se/KN_Snd_e_piecedrow5"),//PIECE_DRAW_5
		new SeInfo(E_SeCategory.GAME_MAIN,40,4,1.0f,1.0f,0.0f,"Se/KN_Snd_f_piecedrow6"),//PIECE_DRAW_6
		new SeInfo(E_SeCategory.GAME_MAIN,41,2,1.0f,1.0f,0.0f,"Se/KN_Snd_g_piecedrow7"),//PIECE_DRAW_7
		new SeInfo(E_SeCategory.GAME_MAIN,42,3,1.0f,1.0f,0.0f,"Se/KN_Snd_h_piecedrow8"),//PIECE_DRAW_8
		new SeInfo(E_SeCategory.GAME_MAIN,43,4,1.0f,1.0f,0.0f,"Se/KN_Snd_i_piecedrow9"),//PIECE_DRAW_9
		new SeInfo(E_SeCategory.GAME_MAIN,44,2,1.0f,1.0f,0.0f,"Se/KN_Snd_j_piecedrow10"),//PIECE_DRAW_10
		new SeInfo(E_SeCategory.GAME_MAIN,45,3,1.0f,1.0f,0.0f,"Se/KN_Snd_k_piecedrow11"),//PIECE_DRAW_11
		new SeInfo(E_SeCategory.GAME_MAIN,46,4,1.0f,1.0f,0.0f,"Se/KN_Snd_l_piecedrow12"),//PIECE_DRAW_12
		new SeInfo(E_SeCategory.GAME_MAIN,47,2,1.0f,1.0f,0.0f,"Se/KN_Snd_m_piecedrow13"),//PIECE_DRAW_13_OVER
		new SeInfo(E_SeCategory.GAME_MAIN,48,3,1.0f,1.0f,0.0f,"Se/KN_Snd_n_SP actuate"),//SP_PIECE_USE
		new SeInfo(E_SeCategory.GAME_MAIN,49,4,1.0f,1.0f,0.0f,"Se/KN_Snd_o_SP-SP actuate"),//SP_CROSS_SP
		new SeInfo(E_SeCategory.GAME_MAIN,50,1,1.0f,1.0f,0.0f,"Se/KN_Snd_p_clearstar1get"),//RESULT_STAR_1
		new SeInfo(E_SeCategory.GAME_MAIN,51,1,1.0f,1.0f,0.0f,"Se/KN_Snd_q_clearstar2get"),//RESULT_STAR_2
		new SeInfo(E_SeCategory.GAME_MAIN,52,1,1.0f,1.0f,0.0f,"Se/KN_Snd_r_clearstar3get"),//RESULT_STAR_3
		new SeInfo(E_SeCategory.GAME_MAIN,53,1,1.0f,1.0f,0.0f,"Se/KN_Snd044_configquit"),//QUIT
	};

	// SEバッファー
	private Dictionary<int, AudioClip>[] seClipDic = new Dictionary<int, AudioClip>[(int)E_SeCategory.MAX];

	/// <summary>
	/// BGM再生中か？
	/// </summary>
	public bool IsBGMPlay {
		get {
			bool ret = false;
			// An external music player counts as playing, so bgmTick's loop check does not restart
			// the BGM over it.
			if (systemInfo.isMusicPlaying) {// 音楽プレイヤーが起動中
				ret = true;
			} else if(mp3Src != null) {// BGM再生中
				ret = mp3Src.isPlaying;
			}
			return ret;
		}
	}

	#region プロパティ

	public bool EnableBGM {
		get{ return systemInfo.bEnabledBGM;}
		set {
			systemInfo.bEnabledBGM = value;

			// Fades start from the source's present volume, not the stored setting, so toggling
			// mid-fade continues from where the volume is.
			float fNowVol = (mp3Src == null) ? 0.0f : mp3Src.volume;
			if(value == false) {//BGMサウンドOFF時
				if(bgmInfo != null) {//BGMのフェードアウト
					bgmFader = new Fader(fNowVol,0.0f,BGM_FADER_TIME);
				}
			} else {//BGMサウンドON時
				if(eLastBgmId != E_BgmId.NONE) {//BGMのフェードイン
					MP3Info info = BGM_INFO_TBL[(int)eLastBgmId];
					// Example with defaults: fBgmVol 0.5 times table volume 1.0 gives a target of
					// 0.5, reached over BGM_FADER_TIME seconds. Turning BGM off leaves bgmInfo in
					// place, so this branch can bring the same track back.
					bgmFader = new Fader(	fNowVol,systemInfo.volume.fBgmVol * info.fVol,BGM_FADER_TIME);
					
					// restartBGM plays from the start at the setting volume; the fader set just
					// above then pulls the volume back along the fade from fNowVol on the next
					// bgmTick.
					if(IsBGMPlay == false) {
						restartBGM();
					}
				}
			}
		}
	}

	public bool EnableSe {
		get{ return systemInfo.bEnabledSe;}
		set{ systemInfo.bEnabledSe = value;}
	}

	public float MasterVolume {
		get{ return systemInfo.volume.fMaster;}
		set{ systemInfo.volume.fMaster = value;}
	}

	public float SeVolume {
		get{ return systemInfo.volume.fSeVol;}
		set{ systemInfo.volume.fSeVol = value;}
	}

	public float BgmVolume {
		get{ return systemInfo.volume.fBgmVol;}
		set{ systemInfo.volume.fBgmVol = value;}
	}

	#endregion

	//初期化
	public override void init()
	{
		// The listener object is the root; the BGM and SE player objects are created with its
		// transform, and DontDestroyOnLoad at the end is applied to that root.
		GUIManager gui = Singleton<GUIManager>.getInstance();
		//オブジェクト生成
		listenerGo = gui.createGameObject("AudioListener",Vector3.zero,null);
		listenerGo.AddComponent<AudioListener>();

		bgmGo = gui.createGameObject("BGMPlayer",Vector3.zero,listenerGo.transform);
		seGo = gui.createGameObject("SePlayer",Vector3.zero,listenerGo.transform);

		// オーディオリソース生成
		createAudioResource();

		// 初期値代入
		systemInfo.bEnabledSe = true;
		// SystemInfo and Volume are structs held in a field, so these assignments change the field
		// in place; the properties above rely on the same direct access.
		systemInfo.bEnabledBGM = true;
		systemInfo.volume.fMaster = 0.8f;
		systemInfo.volume.fBgmVol = 0.5f;
		systemInfo.volume.fSeVol = 0.8f;
		systemInfo.isMusicPlaying = false;

		GameObject.DontDestroyOnLoad(listenerGo);
	}

	//更新
	public override void update() 
	{
		// 一般的なポーズ機能は使わない。Iphoneからのポーズ操作を無視する。
		if(bResume) {
			fResumeTime += Time.deltaTime;
			if(fResumeTime < 1.0f) {
				 return;
			}
			// After the wait ends, this frame still skips the ticks; they resume on the next
			// update.
			bResume = false;
			return;
		}

		// jingleTick runs before bgmTick so a finished jingle hands the source back to the BGM
		// first; otherwise bgmTick's loop check could call Play on the jingle clip still assigned
		// to the source.
		jingleTick();
		bgmTick();
		seTick();
	}

	// BGM再生
	public bool playBgm(int soundId,bool isLoop = true)
	{
		// soundId indexes BGM_INFO_TBL directly with no range check, so an id outside 0 to 6
		// throws.
		MP3Info sndInfo = BGM_INFO_TBL[soundId];//再生情報の取得

		bool ret = true;
		//多重再生防止処理
		if(bgmInfo != null && (int)bgmInfo.eBgmId == soundId) {
            // Asking for the current track restarts it from the start instead of fading; for NONE,
            // restartBGM returns early and nothing plays.
            restartBGM();
			return true;
		}
		// An active jingle is cut off and its saved BGM dropped, so the new track starts at once
		// through the else branch below instead of fading.
		if(eJingleId != E_JingleId.NONE) {
			eJingleId = E_JingleId.NONE;
			mp3Src.Stop();
		    bgmInfo = null;
		}
		// 再生情報の保存
		MP3PlayInfo newBgmInfo = new MP3PlayInfo();
		newBgmInfo.eBgmId = (E_BgmId)soundId;
		newBgmInfo.fileinfo = sndInfo;
		newBgmInfo.fPlayTime = 0.0f;
		newBgmInfo.bLoop = isLoop;
		//再生処理
		if(bgmInfo != null) {//再生中ならフェードアウト
			// The fade-out starts from the computed setting volume, not mp3Src.volume; bgmTick
			// starts the queued track when the fade ends.
			float fNowVol = systemInfo.volume.fBgmVol * bgmInfo.fileinfo.fVol;
			bgmFader = new Fader(fNowVol,0.0f,BGM_FADER_TIME);
			nextBgmInfo = newBgmInfo;
		} else {
			//MP3再生
			bgmFader = null;
			bgmInfo = newBgmInfo;
			eLastBgmId = bgmInfo.eBgmId;
			// Returns false when BGM is disabled or external music is playing, but bgmInfo and
			// eLastBgmId are still updated, so enabling BGM later restarts this track.
			ret = playMP3 (sndInfo,0.0f,isLoop);
		}
		return ret;
	}

	// BGMの再開
	public bool resumeBGM()
	{
		// Continues from fPlayTime, which playJingle saves; the loop flag comes from bgmInfo, not
		// the table.
		if(bgmInfo == null) return false;
		bool ret = playMP3 (bgmInfo.fileinfo,bgmInfo.fPlayTime,bgmInfo.bLoop);
		return ret;
	}

	// BGM先頭から再生
	public bool restartBGM()
	{
		bool ret = false;
		// A NONE track has no clip, so this reports success without touching the source; with no
		// bgmInfo the method returns false.
		if(bgmInfo != null && ((int)bgmInfo.eBgmId == 0)) return true;
		
		if(bgmInfo != null) 
		{
			ret = playMP3 (bgmInfo.fileinfo,0.0f,bgmInfo.bLoop);
		}
		return ret;
	}

	//ゲーム用BGM停止
    public void stopBGM(bool isFade = true)
	{
		// フェードなし
		if(isFade == false) {
			if(mp3Src != null) {
				mp3Src.Stop();
			}
			bgmInfo = null;
			bgmFader = null;
		} else {//フェードあり
			float fNowVol = (mp3Src == null) ? 0.0f : mp3Src.volume;
			// A pending track switch is cancelled so the fade ends in silence.
			nextBgmInfo = null;
			//フェードアウトによるStop処理登録
			if(mp3Src != null && bgmInfo != null) {
				bgmFader = new Fader(fNowVol,0.0f,BGM_FADER_TIME);
			}
			// Clearing bgmInfo at once stops bgmTick's loop check from restarting the track while
			// the fade runs; bgmTick stops the source when the volume reaches zero.
			bgmInfo = null;
		}
	}

	// ジングル再生
	public bool playJingle(int soundId,bool isResumeBgm = false,int nextBgmId = -1,bool isBgmLoop = true)
	{
		// The jingle plays on the same source as the BGM, at the BGM volume setting, and never
		// loops.
		MP3Info sndInfo = JINGLE_INFO_TBL[soundId];
        
		if (isResumeBgm) {//BMGの再生再開
			if (nextBgmId == -1) {
				if (bgmInfo != null && mp3Src != null) {
					// Saves the current position so resumeBGM can continue the BGM after the
					// jingle.
					bgmInfo.fPlayTime = mp3Src.time;
				}
			} else {
				//新しいBGMに変更（禁止）
				MP3Info newInfo = BGM_INFO_TBL[nextBgmId];
				// Replaces the saved BGM with a new one starting at zero; eLastBgmId is not
				// updated here.
				bgmInfo = new MP3PlayInfo();
				bgmInfo.eBgmId = (SoundManager.E_BgmId)nextBgmId;
				bgmInfo.fileinfo = newInfo;
				bgmInfo.fPlayTime = 0.0f;
				bgmInfo.bLoop = isBgmLoop;
			}
		} else {
			// Without resume the BGM is dropped, so the source stays silent after the jingle.
			bgmInfo = null;
		}
		// Any running fade or queued switch is discarded so bgmTick does not act on the jingle.
		bgmFader = null;
		nextBgmInfo = null;
		
		bool ret = playMP3 (sndInfo,0.0f,false);
		// The jingle is tracked only when it actually started; if playback was blocked, eJingleId
		// keeps its old value and bResumeBgm is not set.
		if(ret == true) {
			eJingleId = (E_JingleId)soundId;
			
			bResumeBgm = isResumeBgm;
		}
		return ret;
	}

	public void loadSe(E_SeCategory category)
	{
		// Replaces the category's dictionary with a freshly loaded one; clips held by the previous
		// dictionary are not unloaded here.
		seClipDic[(int)category] = _loadSe(category);
	}

	public void loadAllSe()
	{
		seClipDic[(int)E_SeCategory.COMMON] = _loadSe(E_SeCategory.COMMON);
		seClipDic[(int)E_SeCategory.LEVEL_SELECT] = _loadSe(E_SeCategory.LEVEL_SELECT);
		seClipDic[(int)E_SeCategory.GAME_MAIN] = _loadSe(E_SeCategory.GAME_MAIN);
	}

	//SE再生
	public bool playSe(int soundId, bool loop = false, float volume = 1.0f, float pitch = 1.0f, float pan = 0.0f)
	{
		// soundId must be a table index; each entry's nAudioId equals its index, so it is also the
		// key in the loaded dictionary.
		SeInfo sndInfo = SE_INFO_TBL[soundId];

		// 再生情報をポートに代入し再生
		PlaySeInfo se = seSrc[sndInfo.nPort];
		// A null slot means the category was never loaded.
		Dictionary<int, AudioClip> clipDic = seClipDic[(int)sndInfo.eSeCategory];
		if(clipDic == null) {
			DebugUtil.LogError("SE no load: type:{0}", sndInfo.eSeCategory);
			return false;
		}
		// An emptied dictionary left by releaseSe reaches this check and is reported as a missing
		// id.
		if(clipDic.ContainsKey(soundId) == false) {
			DebugUtil.LogError("SE no load: SEID:{0}", soundId.ToString());
			return false;
		}
		AudioClip clip = clipDic[soundId];

		// Records the id on the port so stopSe can find it; the id stays after the sound ends
		// until the port is reused.
		se.nSeId = soundId;
		// Example: BUTTON_CLICK uses port 1, so it stops any LEVEL_SELECT effect also playing on
		// port 1.
		_playSe(sndInfo, loop, se.port, clip, volume, pitch,pan);
		return true;
	}

	public void releaseSe(E_SeCategory category)
	{
		ResourceManager rMgr = Singleton<ResourceManager>.getInstance();

		if(seClipDic == null) {
			return;
		}
		Dictionary<int, AudioClip> clipDic = seClipDic[(int)category];
		if(clipDic == null) {
			return;
		}
		foreach(KeyValuePair<int, AudioClip> keyPair in clipDic) {
			rMgr.unLoadAsset(keyPair.Value);
		}
		// Only the dictionary is emptied; the array slot still points to it, so loadSe must run
		// again before these effects can play.
		clipDic.Clear();
		clipDic = null;
	}

	// Seの停止処理を行う
	public void stopSe(int seId)
	{
		// Stops only the first port with a matching id.
		foreach(PlaySeInfo se in seSrc) {
			if(se.nSeId == seId) {
				se.port.Stop();
				break;
			}
		}
	}

	// 鳴っている音全てをストップ
	public void stopAllSe()
	{
		foreach(PlaySeInfo se in seSrc) {
			se.port.Stop();
		}
	}
	
	#region Tick関数
	
	// BGM用Tick
	void bgmTick()
	{
    	//フェード操作
    	if(bgmFader != null) {
			float volume;
			// fadeProc advances the fader's own clock, which persists between frames because Fader
			// is a class.
			bool end = fadeProc(bgmFader,out volume);
			mp3Src.volume = volume;
			//フェードの終了処理(アウト/イン共通)
			if(end == true) {
				bgmFader = null;
				
				//フェードアウトの終了処理
				if(volume <= 0.0f) {
					// Only a fade that ends at zero stops playback; a fade-in ends with the source
					// still playing.
					mp3Src.Stop();
				}
				//フェードアウト後のフェードイン
				if(nextBgmInfo != null) {
					// A switch queued by playBgm takes effect here, starting the new track from
					// zero at its setting volume.
					bgmInfo = nextBgmInfo;
					eLastBgmId = bgmInfo.eBgmId;
					nextBgmInfo = null;
					playMP3 (bgmInfo.fileinfo,0.0f,bgmInfo.bLoop);
				}
			}
    	}

		//BGM終了時にループさせる //
        if(bgmInfo != null && bgmInfo.bLoop && systemInfo.bEnabledBGM && (IsBGMPlay == false)) {// ゲームBGM停止中
            // Calls Play on whatever clip the source holds, so a looping BGM found stopped while
            // BGM is enabled is started again from this tick.
            mp3Src.Play();
        }
	}

	// ジングル用Tick
	void jingleTick()
	{
		if(eJingleId == E_JingleId.NONE) {
			return;
		}
		// ジングルが始めて再生された？
		if(bPlayingJingle == false && mp3Src.time != 0.0f) {
			// The jingle counts as started only once the source's playback position has moved off
			// zero.
			bPlayingJingle = true;
		}
		// ジングルがおわったらゲームの音楽を再生
		if(IsBGMPlay == false && bPlayingJingle == true) {
			// Clearing the clip keeps bgmTick from replaying the jingle; resumeBGM then loads the
			// saved BGM clip.
			eJingleId = E_JingleId.NONE;
			mp3Src.Stop();
			mp3Src.clip = null;	// 元のクリップにもどす

			if(bResumeBgm == true) {
				resumeBGM();
			}
			bResumeBgm = false;
			bPlayingJingle = false;
		}
	}

	void seTick()
	{
		foreach(PlaySeInfo se in seSrc) {
            // A port with no clip is idle, either never used or already released below.
            if (se.port.clip == null)
            {
                continue;
            }
            
			if (se.port.isPlaying == false)
            {
                // 鳴り終わったのでAudioSourceに設定してあるクリップを解除した方がいい
                // （前提として、AudioSourceは頻繁に再生される一方、再生頻度はごく僅かだという設計がある)
                se.port.Stop();
                // Releasing the clip marks the port idle for the check above; an effect that could
                // not play because SE is disabled is released on the next update as well.
                se.port.clip = null;
            }
		}
	}

	#endregion

	#region 内部処理群

	//オーディオリソース生成
	void createAudioResource()
	{
		// 音楽用
		this.mp3Src = bgmGo.AddComponent<AudioSource>();
		// playOnAwake is off so the sources stay silent until playMP3 or _playSe start them.
		this.mp3Src.playOnAwake = false;
		this.mp3Src.bypassEffects = true;

		// SE用
		this.seSrc = new PlaySeInfo[CHANNEL_MAX];
		for (int i=0; i<CHANNEL_MAX; ++i) {
			seSrc[i] = new PlaySeInfo();
			seSrc[i].nSeId = -1;
			// All five sources sit on the same SePlayer object; nSeId starts at -1, which matches
			// no table id.
			seSrc[i].port = seGo.AddComponent<AudioSource>();
			seSrc[i].port.playOnAwake = false;
			seSrc[i].port.bypassEffects = true;
		}
	}

	//MP3再生
	bool playMP3 (MP3Info info, float startTime, bool isloop)
	{
		bool isPlay = false;
		DebugUtil.Log("Play MP3: " + info.path);
		AudioClip clip;
		// The NONE entries have an empty path, which yields a null clip and leaves the source
		// without one.
		if(string.IsNullOrEmpty(info.path)) {
			clip = null;
		} else {
			clip = Singleton<ResourceManager>.getInstance().loadAudioClip(SND_BASE_PATH + info.path);
		}

		if (mp3Src != null) {
			// Resetting bPlayingJingle makes every new clip, jingle or BGM, wait again for its
			// time to advance.
			bPlayingJingle = false;
			mp3Src.Stop ();//止める
			mp3Src.clip = clip;
			mp3Src.loop = isloop;
			mp3Src.time = startTime;
			// Example: fBgmVol 0.5 and table volume 1.0 give 0.5; fMaster is not part of this
			// product.
			mp3Src.volume = systemInfo.volume.fBgmVol * info.fVol;
			// The clip is assigned even when playback is blocked, so a later Play call from
			// bgmTick can start it.
			if(systemInfo.bEnabledBGM && (systemInfo.isMusicPlaying == false)) {
				mp3Src.Play ();//再生
				isPlay = true;
			}
			
		}
		return isPlay;
	}

	// Se再生
	void _playSe(SeInfo info, bool loop, AudioSource src, AudioClip clip,float volume, float pitch, float pan)
	{
		src.clip = clip;
		// Pitch and pan are each the table value times the argument.
		src.pitch = info.fPitch * pitch;
		src.panStereo = info.fPan * pan;
		// Example with defaults: SE volume 0.8 times table 1.0 times argument 1.0 gives 0.8.
		src.volume = systemInfo.volume.fSeVol * info.fVol * volume;
		src.loop = loop;
		// When SE is disabled the clip is still assigned, and seTick releases it on the next
		// update because it is not playing.
		if(systemInfo.bEnabledSe) {
			src.Play();
		}
	}

	// 音量のフェード操作
	bool fadeProc(Fader fader,out float volume)
	{
		bool end = false;
		volume = fader.fTargetVol;
		// Once the clock passes fFadeTime this branch is skipped and the target is returned with
		// end false; bgmTick clears the fader before that can happen.
		if(fader.fNowTime < fader.fFadeTime) {
			fader.fNowTime += Time.deltaTime;
			// Example: start 0.5, target 0.0, fade 0.3 s; after 0.15 s the rate is 0.5 and the
			// volume 0.25, and the frame that reaches 0.3 s gives 0.0 with end true.
			float rate = Mathf.Min(fader.fNowTime / fader.fFadeTime,1.0f);
			//音量を決める
			volume = fader.fTargetVol * rate + fader.fStartVol * (1.0f - rate); 
			// Clamped to the 0 to 1 range that AudioSource volume uses.
			volume = Mathf.Min(Mathf.Max(0.0f,volume),1.0f);

			if(rate >= 1.0f) {
				end = true;
			}
		}
		return end;
	}

	Dictionary<int, AudioClip> _loadSe(E_SeCategory category)
	{
		ResourceManager rMgr = Singleton<ResourceManager>.getInstance();

		int length = SE_INFO_TBL.Length;
		SeInfo info;
		AudioClip clip = null;
		Dictionary<int, AudioClip> clipDic = new Dictionary<int, AudioClip>();
		for(int i=0; i<length; ++i) {
			info = SE_INFO_TBL[i];
			// Scans the whole table and loads only the entries of the requested category.
			if(info.eSeCategory == category) {
				clip = rMgr.loadAudioClip(SND_BASE_PATH + info.path);
				// A duplicate id keeps the first clip; the later clip is still loaded but not
				// stored.
				if(clipDic.ContainsKey(info.nAudioId) == false) {
					clipDic.Add(info.nAudioId,clip);
				}
			}
		}
		return clipDic;
	}
	#endregion
	
	//##########//
	//子クラス群//
	//##########//
	//フェード用データ
	class Fader
	{
		/// <summary>
		/// Volumes are in the 0 to 1 range and ft is in seconds, matched against summed
		/// Time.deltaTime; each new Fader starts its clock at zero.
		/// </summary>
		public Fader(float sv,float tv,float ft)
		{
			fStartVol = sv;
			fTargetVol = tv;
			fFadeTime = ft;
			fNowTime = 0.0f;
		}
		public float fStartVol;		//開始時の音量
		public float fTargetVol;	//目標音量
		public float fFadeTime;		//フェードにかかる時間
		public float fNowTime;		//実行中
	}
	
	/// <summary>
	/// Value type copied into MP3PlayInfo.fileinfo; playback does not read bLoop and takes looping
	/// from call arguments.
	/// </summary>
	struct MP3Info
	{
		public MP3Info(float vol,bool loop,string path)
		{
			fVol = vol;
			bLoop = loop;
			this.path = path;
		}
		public float fVol;
		public bool bLoop;
		public string path;
	}

	class MP3PlayInfo
	{
		public E_BgmId eBgmId;
		public MP3Info fileinfo;
		
		/// <summary>
		/// Position in seconds saved by playJingle for resumeBGM; zero for new tracks.
		/// </summary>
		public float fPlayTime;
		
		public bool bLoop;
	}

	struct SeInfo
	{
		public SeInfo(SoundManager.E_SeCategory category,int id, int po,float vol, float pi,float pa
		              ,string path)
		{
			eSeCategory = category;
			nAudioId = id;
			// Index into seSrc, so it must be below CHANNEL_MAX; the table uses 0 to 4.
			nPort = po;
			fVol = vol;
			fPitch = pi;
			fPan = pa;
			this.path = path;
		}

		public E_SeCategory eSeCategory;
		// SEID
		public int nAudioId;
		//再生Port
		public int nPort;
		//各SEパラメーター
		public float fVol;
		public float fPitch;
		public float fPan;
		public string path;
	}

	class PlaySeInfo
	{
		public int nSeId;//再生中のSEID
		public AudioSource port;//SE再生ソース
	}

	struct SystemInfo
	{
		public bool bEnabledSe;
		public bool bEnabledBGM;
		/// <summary>
		/// Flag for an outside music player; init sets it false, and IsBGMPlay and playMP3 read it
		/// to hold off BGM.
		/// </summary>
		public bool isMusicPlaying;
		public Volume volume;
	}
	
	struct Volume
	{
		public float fMaster;//マスタ
		public float fBgmVol;//BGM
		public float fSeVol;//SE
	}


	// BGM
	public enum E_BgmId {
		/// <summary>
		/// Values index BGM_INFO_TBL, so the order here must match the table.
		/// </summary>
		NONE = 0,
		TITLE_AND_SELECT,	// タイトル+レベルセレクト
		PUZZLE,			// パズル
		STAGE_LAST,		// ラストステージ
		STORY,			// ストーリー
		LIZHI,			// リズィードリーム
		CLEAR_BONUS,	// クリアボーナス
	}

	// ジングル
	public enum E_JingleId {
		/// <summary>
		/// Values index JINGLE_INFO_TBL; jingleTick treats NONE as no jingle active.
		/// </summary>
		NONE = 0,
		BONUS_SMALL,
		BONUS_MIDIUM,
		BONUS_BIG,
		BONUS_PREMIRE,
		GAME_OVER,
		NORMA_CLEAR,
		LEVEL_CLEAR,
		BONUS_NONE,		// ケイクスロットででたけどボーナスなしだったとき
		LIZHI_START,	// リズィードリーム開始
	}

	public enum E_SeCategory {
		COMMON,// 共通
		LEVEL_SELECT,// レベルセレクト
		GAME_MAIN,// ゲームメイン
		/// <summary>
		/// MAX sizes seClipDic and is not a real category.
		/// </summary>
		MAX,
	}

	// 効果音
	public enum E_SeId {

		/// <summary>
		/// Values are the indices of SE_INFO_TBL and the keys of the loaded clip dictionaries, so a
		/// new effect must go into both in the same position.
		/// </summary>
		NONE = 0,

		// 共通
		WINDOW_POPUP,
		WINDOW_CLOSE,
		BUTTON_CLICK,
		MOUSE_OVER,
		DIALOG_POPUP,
		DIALOG_CLOSE,

		// レベルセレクト
		ROULETTE,
		LEVEL_SELECT,
		STAR_SHOW,
		ICON_MOVE,
		DAILY_BONUS,
		ITEM_UNLOCK,
		STAGE_UNROCK,
		PLAY_CLICK,

		// 再生中
		PIECE_TAP,
		PIECE_DROP,
		PIECE_ERASE,
		SP_PIECE_GENERATE,					// SPピース出現
		REEL_ROTATE_START,
		SLOT_CHANCE,						// チャンス演出中
		SLOT_TEMPAI,						// 黄金の秘宝テンパイ時の効果音
		SLOT_STOP,							// ストップ毎に鳴らす
		SLOT_ITEM_OUT,						// 報酬ビンゴ表示時
		SHAKE_TIME,
		SHAKE_TIME_FIN,
		PIECE_SHUFFLE,
		GET_STAR,

		// リズィドリーム専用
		MOLLY_PUNCH,
		EME_FIRE,
		BOOCHI_JUMP,
		BOOCHI_CLUSH,
		KETTLE_BOUND,
		KETTLE_CLUSH,
		CAKE_MOVE,

		// 段ごと消滅演出
		PIECE_DRAW_1,
		PIECE_DRAW_2,
		PIECE_DRAW_3,
		PIECE_DRAW_4,
		PIECE_DRAW_5,
		PIECE_DRAW_6,
		PIECE_DRAW_7,
		PIECE_DRAW_8,
		PIECE_DRAW_9,
		PIECE_DRAW_10,
		PIECE_DRAW_11,
		PIECE_DRAW_12,
		PIECE_DRAW_13_OVER,

		// 単発SP効果
		SP_PIECE_USE,
		SP_CROSS_SP,

		// リザルト
		RESULT_STAR_1,
		RESULT_STAR_2,
		RESULT_STAR_3,

		// その他
		QUIT,
	}

}
