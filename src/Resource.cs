/**
 *  @file   CmmDefine.cs
 *  @brief  共用する定義体 / 定数
 *  @date   2014.05.08
 */
using UnityEngine;

/**
 *  @brief  リソースファイル名リスト
 */
public class Resource
{
    /*!
     * 使用する文字列
     */
    public static readonly string SA_PATH_WEBPLAYER = Application.streamingAssetsPath + "/";
    public static readonly string SA_PATH_UNITY = "file://" + Application.streamingAssetsPath + "\\";
    public static readonly string SA_PATH_ANDROID = "jar:file://" + Application.dataPath + "!/assets/";

    /*!
     * 利用フォント
     */
    public const string FONT_FOT_ABOLON = "KN_00PrfFOTAbolon";     // FOTアボロン
    /// <summary>
    /// Font names, like all const members here, have their values copied into each assembly that
    /// uses them when it is built, so a change reaches another assembly only after that assembly is
    /// rebuilt.
    /// </summary>
    public const string FONT_FTT_NPSEURAT_DB = "KN_00PrfFTT_NPSeurat_DB";     // FTTノベルポップシュラトデブボール

    /*!
     * 言語設定
     */
    public const string LOCALIZE_TEXT_ENG = "English";                 // 英語
    /// <summary>
    /// The two language values are plain names rather than codes; comparing against them with
    /// default string equality is an exact, case-sensitive match.
    /// </summary>
    public const string LOCALIZE_TEXT_JPN = "Japanese";                 // 日本語

    /*!
     * BGMパス
     */
    public const string BGM_TITLE_AND_SELECT = "Bgm/KN_Snd035_Title";           // タイトル、レベルセレクト画面
    /// <summary>
    /// Audio paths are relative and carry no file extension; the first folder, Bgm, Jingle or Se,
    /// groups them by kind and the rest is the asset file name, so renaming an audio file means
    /// updating the matching constant here.
    /// </summary>
    public const string BGM_PUZZLE = "Bgm/KN_Snd036_Puzzle01";       // パズル画面
    public const string BGM_STAGE_LAST = "Bgm/KN_Snd037_Puzzle02";      // パズル画面(ボス戦)
    public const string BGM_STORY = "Bgm/KN_Snd038_Story";                // エピソード画面
    public const string BGM_SLOT_LIZHI = "Bgm/KN_Snd039_lizhi";         // リーチ時のスロットBGM
    /// <summary>
    /// Listed with the background music, though its file number 047 falls among the jingle numbers
    /// 040 to 051.
    /// </summary>
    public const string BGM_CLEAR_BONUS = "Bgm/KN_Snd047_clearbonus";      // クリア時BGM

    /*!
     * ジングルパス
     */
    public const string JINGLE_SLOT_BONUS_SMALL = "Jingle/KN_Snd040_slotsmallbonus";      // スロットボーナス告知 小
    /// <summary>
    /// The four slot bonus jingles run small, medium, big and premium with file numbers 040 to 043
    /// in the same order; the constant keeps the spelling MIDIUM, so references must use it as
    /// written.
    /// </summary>
    public const string JINGLE_SLOT_BONUS_MIDIUM = "Jingle/KN_Snd041_slotmiddlebonus";     // スロットボーナス告知 中
    public const string JINGLE_SLOT_BONUS_BIG = "Jingle/KN_Snd042_slotbigbonus";        // スロットボーナス告知 大
    public const string JINGLE_SLOT_BONUS_PREMIUM = "Jingle/KN_Snd043_slotpremiumbonus";    // スロットボーナス告知 プレミアム
    public const string JINGLE_GAME_OVER = "Jingle/KN_Snd045_gameover";      // ゲームオーバー
    public const string JINGLE_NORMA_CLEAR = "Jingle/KN_Snd046_normaclear";    // ノルマクリア
    public const string JINGLE_LEVEL_CLEAR = "Jingle/KN_Snd048_levelclearresult";    // レベルリザルト
    public const string JINGLE_BONUS_NONE = "Jingle/KN_Snd050_lizhihazure";       // スロットはずれ
    public const string JINGLE_LIZHI_START = "Jingle/KN_Snd051_lizhichancesound";       // リーチ告知

    /*!
     * SEパス
     */
    public const string SE_00_WINDOW_POPUP = "Se/KN_Snd001_windowpopup";       // ウィンドウ出現
    public const string SE_00_WINDOW_CLOSE = "Se/KN_Snd002_windowclose";       // ウィンドウ終了
    public const string SE_00_BUTTON_CLICK = "Se/KN_Snd003_click";       // 各種クリック

    public const string SE_00_MOUSE_OVER = "Se/KN_Snd004_mouseover";       // マウスオーバー
    public const string SE_00_DIALOG_POPUP = "Se/KN_Snd005_dialoguepopup";       // 会話ダイアログ出現
    public const string SE_00_DIALOG_CLOSE = "Se/KN_Snd006_dialogueclose";       // 会話ダイアログ退場

    public const string SE_03_ROULETTE = "Se/KN_Snd007_dailybonus_roulette";       // 毎日ボーナス ルーレット
    public const string SE_03_LEVEL_SELECT = "Se/KN_Snd008_levelchoosebottun";       // レベルセレクト 面選択
    public const string SE_03_STAR_SHOW = "Se/KN_Snd009_clearstar";       // 星取得時
    public const string SE_03_ICON_MOVE = "Se/KN_Snd010_playericonmove";       // プレイヤーアイコン 移動
    public const string SE_04_PIECE_TAP = "Se/KN_Snd011_puzzletap";       // パズル画面 ピースタップ
    public const string SE_04_PIECE_DROP = "Se/KN_Snd012_piecedrop";       // ピース落っこち着地
    public const string SE_04_PIECE_ERASE = "Se/KN_Snd013_piecedelete";       // ピース消える
    public const string SE_04_SP_PIECE_GENERATE = "Se/KN_Snd014_SPpiecegenerate";       // SPピース生成
    public const string SE_04_REEL_ROTATE_START = "Se/KN_Snd015_slotstart";       // スロットの回転START
    public const string SE_04_SLOT_CHANCE = "Se/KN_Snd016_slotSPstart";       // スロットリーチ
    public const string SE_04_SLOT_STOP = "Se/KN_Snd017_slotwheelstop";       // スロットストップ
    public const string SE_04_SLOT_TENPAI = "Se/KN_Snd018_slottenpai";       // スロットテンパイ時
    public const string SE_04_SLOT_ITEM_OUT = "Se/KN_Snd019_slotpaying";       // パズル画面 未清算ドーナツすべて消える
    public const string SE_04_SHAKE_TIME = "Se/KN_Snd020_shaketime";       // シェイクタイム突入
    public const string SE_04_SHAKE_TIME_FIN = "Se/KN_Snd021_shakecomplete";       // シェイクタイム完了
    public const string SE_04_PIECE_SUFFLE = "Se/KN_Snd022_piecesuffle";       // ピースシャッフル
    public const string SE_04_GET_STAR = "Se/KN_Snd023_starget"; 	      // パズル画面 星ゲット
    public const string SE_04_MOLLY_PUNCH = "Se/KN_Snd024_lizhimollypunch";       // リーチ時 モリーパンチ
    public const string SE_04_EME_FIRE = "Se/KN_Snd025_lizhiemefire";       // リーチ時 エメ炎
    public const string SE_04_BOOCHI_JUMP = "Se/KN_Snd026_lizhiboochijunp";      // リーチ時 ブーチジャンプ
    public const string SE_04_BOOCHI_CLUSH = "Se/KN_Snd027_lizhiboochipanelcrash";      // リーチ時 ブーチ激突
    public const string SE_04_KETTLE_BOUND = "Se/KN_Snd028_lizhikettlebump";       // リーチ時 やかんバウンド
    public const string SE_04_KETTLE_CLUSH = "Se/KN_Snd029_lizhikettlecrash";       // リーチ時 やかん衝突
    public const string SE_04_CAKE_MOVE = "Se/KN_Snd030_lizhigreenonionthrough";         // リーチ時 青タマギ運び
    /// <summary>
    /// The 03 and 04 groups are interleaved here by file number, so the prefix, not the position in
    /// this list, tells which group a sound belongs to.
    /// </summary>
    public const string SE_03_DAILY_BONUS = "Se/KN_Snd031_itemget";       // デイリーボーナス 物を受け取る時
    public const string SE_03_ITEM_UNROCK = "Se/KN_Snd032_itemunlock";       // ヘルプ登場時のSE
    public const string SE_03_STAGE_UNLOCK = "Se/KN_Snd033_stageunlock";       // 新ステージ開放時
    public const string SE_03_PLAY_CLICK = "Se/KN_Snd034_playclick";       // 各画面 進むボタン押したとき
    public const string SE_04_BONUS_QUIT = "Se/KN_Snd044_configquit";       // スロットボーナス終了
    /// <summary>
    /// Thirteen draw sounds follow, ordered by the letters a to m in their file names; they have no
    /// three-digit KN_Snd number, and the last constant is named 13_OVER while its file name ends
    /// in 13.
    /// </summary>
    public const string SE_04_PIECE_DRAW_1 = "Se/KN_Snd_a_piecedrow1";
    public const string SE_04_PIECE_DRAW_2 = "Se/KN_Snd_b_piecedrow2";
    public const string SE_04_PIECE_DRAW_3 = "Se/KN_Snd_c_piecedrow3";
    public const string SE_04_PIECE_DRAW_4 = "Se/KN_Snd_d_piecedrow4";
    public const string SE_04_PIECE_DRAW_5 = "Se/KN_Snd_e_piecedrow5";
    public const string SE_04_PIECE_DRAW_6 = "Se/KN_Snd_f_piecedrow6";
    public const string SE_04_PIECE_DRAW_7 = "Se/KN_Snd_g_piecedrow7";
    public const string SE_04_PIECE_DRAW_8 = "Se/KN_Snd_h_piecedrow8";
    public const string SE_04_PIECE_DRAW_9 = "Se/KN_Snd_i_piecedrow9";
    public const string SE_04_PIECE_DRAW_10 = "Se/KN_Snd_j_piecedrow10";
    public const string SE_04_PIECE_DRAW_11 = "Se/KN_Snd_k_piecedrow11";
    public const string SE_04_PIECE_DRAW_12 = "Se/KN_Snd_l_piecedrow12";
    public const string SE_04_PIECE_DRAW_13_OVER = "Se/KN_Snd_m_piecedrow13";
    /// <summary>
    /// This file name contains a space, and the next one a space and a hyphen, unlike the rest of
    /// the list; those characters are part of the path string.
    /// </summary>
    public const string SE_04_SP_PIECE_USE = "Se/KN_Snd_n_SP actuate";	      // パズル画面 SPピース消去
    public const string SE_04_SP_CROSS_SP = "Se/KN_Snd_o_SP-SP actuate";      // パズル画面 SPピース誘爆
    /// <summary>
    /// Three result star sounds numbered 1 to 3 in both the constant and the file names, with file
    /// letters p, q and r.
    /// </summary>
    public const string SE_04_RESULT_STAR_1 = "Se/KN_Snd_p_clearstar1get";	      // リザルト 獲得色の星が付くとき
    public const string SE_04_RESULT_STAR_2 = "Se/KN_Snd_q_clearstar2get";       // リザルト 獲得色の星が付くとき
    public const string SE_04_RESULT_STAR_3 = "Se/KN_Snd_r_clearstar3get";	      // リザルト 獲得色の星が付くとき

    /*!
     * プレハブパス
     */
    public const string PFAB_UI_00_RANKING_WINDOW = "UI/Mobile/00_Common/KN_00PrfRankingWindow";
    public const string PFAB_UI_00_ROOT = "UI/Mobile/00_Common/KN_00PrfUIRoot";
    public const string PFAB_UI_01_LOGO_UI = "UI/Mobile/01_CI/KN_01PrfLogoUI";
    public const string PFAB_UI_02_TITLE = "UI/Mobile/02_Title/KN_02PrfTitleUI";
    /// <summary>
    /// This title config window lives under Mobile, while PFAB_UI_00_CONFIG_WINDOW points at a
    /// separate prefab under Common/00_Common.
    /// </summary>
    public const string PFAB_UI_02_TITLE_CONFIG_WINDOW = "UI/Mobile/02_Title/KN_02Prf011TitleConfigWindow";
    public const string PFAB_UI_03_INBOX_HELP_WINDOW = "UI/Mobile/03_Select/KN_03Prf013InboxHelpFriendWindow";
    public const string PFAB_UI_04_PZBG_PARTS = "UI/Mobile/04_Game/KN_04PrfPuzzleBgParts";
    public const string PFAB_UI_04_MISSION_SPACE = "UI/Mobile/04_Game/KN_04PrfMissionSpace";
    public const string PFAB_UI_04_TUTORIAL_WINDOW = "UI/Mobile/04_Game/KN_04PrfTutorialWindow";
    public const string PFAB_UI_04_PZBG = "UI/Mobile/04_Game/KN_04PrfPuzzleBg";
    public const string PFAB_UI_04_ITEM_EXPLANATION = "UI/Mobile/04_Game/KN_04PrfItemExplanation";
    public const string PFAB_UI_04_POPUP_START = "UI/Mobile/04_Game/KN_04PrfPopStart2";
    public const string PFAB_UI_04_POPUP_CLEAR = "UI/Mobile/04_Game/KN_04PrfPopClear2";

    /// <summary>
    /// Shared windows in Common/00_Common carry a three-digit index after Prf in their file names,
    /// while helper parts from the filter onward, such as buttons, scroll bars and icons, use the
    /// bare Prf prefix.
    /// </summary>
    public const string PFAB_UI_00_BOUGHT_WINDOW = "UI/Common/00_Common/KN_00Prf001BoughtWindow";
    public const string PFAB_UI_00_BUY_ITEM_WINDOW = "UI/Common/00_Common/KN_00Prf002BuyItemWindow";
    public const string PFAB_UI_00_CHARGE_WINDOW = "UI/Common/00_Common/KN_00Prf003ChargeWindow";
    public const string PFAB_UI_00_CONFIG_WINDOW = "UI/Common/00_Common/KN_00Prf004ConfigWindow";
    public const string PFAB_UI_00_ERROR_WINDOW = "UI/Common/00_Common/KN_00Prf005ErrorWindow";
    public const string PFAB_UI_00_INVITE_WINDOW = "UI/Common/00_Common/KN_00Prf006InviteWindow";
    public const string PFAB_UI_00_MESSAGE_WINDOW = "UI/Common/00_Common/KN_00Prf007MessageWindow";
    public const string PFAB_UI_00_BUY_CHECK_WINDOW = "UI/Common/00_Common/KN_00Prf008BuyCheckWindow";
    public const string PFAB_UI_00_CHECK_WINDOW = "UI/Common/00_Common/KN_00Prf009CheckWindow";
    public const string PFAB_UI_00_NO_LIFE_WINDOW = "UI/Common/00_Common/KN_00Prf010NoLifeWindow";
    public const string PFAB_UI_00_FAQ_WINDOW = "UI/Common/00_Common/KN_00Prf012FAQWindow";
    public const string PFAB_UI_00_FB_LOGIN_WINDOW = "UI/Common/00_Common/KN_00Prf013FBLoginWindow";
    public const string PFAB_UI_00_POLICY_WINDOW = "UI/Common/00_Common/KN_00Prf014PolicyWindow";
    public const string PFAB_UI_00_ACCEPT_WINDOW = "UI/Common/00_Common/KN_00Prf015AcceptWindow";
    public const string PFAB_UI_00_FB_CONNECT_WINDOW = "UI/Common/00_Common/KN_00Prf016FBConnectWindow";
    public const string PFAB_UI_00_BREAKDOWN_WINDOW = "UI/Common/00_Common/KN_00Prf017BreakdownWindow";
    public const string PFAB_UI_00_MAINTENANCE_WINDOW = "UI/Common/00_Common/KN_00Prf018MaintenanceWindow";
    public const string PFAB_UI_00_UPDATE_WINDOW = "UI/Common/00_Common/KN_00Prf019UpdateWindow";
    public const string PFAB_UI_00_FILTER = "UI/Common/00_Common/KN_00PrfFilter";
    public const string PFAB_UI_00_LoadObject = "UI/Common/00_Common/KN_00PrfLoad";
    public const string PFAB_UI_00_SUB_WINDOW_BASE = "UI/Common/00_Common/KN_00PrfSubWindowBase";
    public const string PFAB_UI_00_WINDOW_BASE = "UI/Common/00_Common/KN_00PrfWindowBase";
    public const string PFAB_UI_00_ITEM_ICON = "UI/Common/00_Common/KN_00PrfItemIcon";
    public const string PFAB_UI_00_RANKING_ICON = "UI/Common/00_Common/KN_00PrfRankingIcon";
    public const string PFAB_UI_00_FACEBOOK_ICON = "UI/Common/00_Common/KN_00PrfFacebookIcon";
    public const string PFAB_UI_00_MISSION_STATUS_WINDOW = "UI/Common/00_Common/KN_00PrfMissionStatusWindow";
    public const string PFAB_UI_00_BLUE_BTN = "UI/Common/00_Common/KN_00PrfBlueButton";
    public const string PFAB_UI_00_RED_BTN = "UI/Common/00_Common/KN_00PrfRedButton";
    public const string PFAB_UI_00_SCROLL_BAR_V = "UI/Common/00_Common/KN_00PrfVerticalScrollBar";
    public const string PFAB_UI_00_SCROLL_BAR_H = "UI/Common/00_Common/KN_00PrfHorizontalScrollBar";
    public const string PFAB_UI_00_CHARGE_LIST_ITEM = "UI/Common/00_Common/KN_00PrfChargeListItem";

    /// <summary>
    /// Title prefabs: the notice list window, the single notice window and the list row.
    /// </summary>
    public const string PFAB_UI_02_INFO_LIST_WINDOW = "UI/Common/02_Title/KN_02Prf001InfoListWindow";
    public const string PFAB_UI_02_INFO_WINDOW = "UI/Common/02_Title/KN_02Prf002InfoWindow";
    public const string PFAB_UI_02_INFO_LIST_ITEM = "UI/Common/02_Title/KN_02PrfInfoListItem";

    /// <summary>
    /// Select prefabs follow the same split: indexed windows between Prf001 and Prf013, and
    /// unindexed parts such as icons and list rows.
    /// </summary>
    public const string PFAB_UI_03_SEL = "UI/Common/03_Select/KN_03PrfSelectUI";
    public const string PFAB_UI_03_FACEBOOK_ICON = "UI/Common/03_Select/KN_03PrFaceBookIcon";
    public const string PFAB_UI_03_FRIEND_ICON = "UI/Common/03_Select/KN_03PrfFriendIcon";
    public const string PFAB_UI_03_UNLOCK_FRIEND_ICON = "UI/Common/03_Select/KN_03PrfUnlockFriendIcon";
    public const string PFAB_UI_03_START = "UI/Common/03_Select/KN_03Prf001StartWindow";
    public const string PFAB_UI_03_STAGE_CLEAR_WINDOW = "UI/Common/03_Select/KN_03Prf002ClearWindow";
    public const string PFAB_UI_03_COMING_SOON_WINDOW = "UI/Common/03_Select/KN_03Prf003CmgSnWindow";
    public const string PFAB_UI_03_UNLOCK_WINDOW = "UI/Common/03_Select/KN_03Prf004UnLockWindow";
    public const string PFAB_UI_03_LIFE_FULL_WINDOW = "UI/Common/03_Select/KN_03Prf005LifeFullWindow";
    public const string PFAB_UI_03_LIFE_SMALL_WINDOW = "UI/Common/03_Select/KN_03Prf006LifeSmallWindow";
    public const string PFAB_UI_03_ITEM_UNLOCK_WINDOW = "UI/Common/03_Select/KN_03Prf008ItemUnlockWindow";
    public const string PFAB_UI_03_CHECK_PAY_WINDOW = "UI/Common/03_Select/KN_03Prf009CheckPayWindow";
    public const string PFAB_UI_03_DAILY_BONUS_WINDOW = "UI/Common/03_Select/KN_03Prf010DailyBonusWindow";
    public const string PFAB_UI_03_DAILY_RESULT_WINDOW = "UI/Common/03_Select/KN_03Prf011DailyResultWindow";
    public const string PFAB_UI_03_INBOX_REQUEST_WINDOW = "UI/Common/03_Select/KN_03Prf012InboxRequestListWindow";
    public const string PFAB_UI_03_ACHIEVEMENT_WINDOW = "UI/Common/03_Select/KN_03Prf013AchievementWindow";
    public const string PFAB_UI_03_REQUEST_LIST_ITEM = "UI/Common/03_Select/KN_03PrfRequestListItem";
    public const string PFAB_UI_03_HELP_LIST_ITEM = "UI/Common/03_Select/KN_03PrfHelpListItem";
    /// <summary>
    /// The two Ev02 prefabs sit in the same 03_Select folder as the regular select prefabs and have
    /// fixed paths; getEventUIPath below builds paths under a separate Event folder instead.
    /// </summary>
    public const string PFAB_Ev_02_03_MAP_CHRISTMAS_OBJ = "UI/Common/03_Select/KN_Ev02_03PrfMapChristmasObj";
    public const string PFAB_Ev_02_03_CHRISTMAS_WINDOW = "UI/Common/03_Select/KN_Ev02_03WinterEventWindow";

    /// <summary>
    /// Puzzle prefabs: the indexed windows come first, then pop-ups, slot parts, meters, effects
    /// and pieces.
    /// </summary>
    public const string PFAB_UI_04_CHECK_FAIL_WINDOW = "UI/Common/04_Game/KN_04Prf001CheckFailWindow";
    public const string PFAB_UI_04_FAIL_WINDOW = "UI/Common/04_Game/KN_04Prf002FailWindow";
    public const string PFAB_UI_04_GIVEUP_WINDOW = "UI/Common/04_Game/KN_04Prf003GiveupWindow";
    public const string PFAB_UI_04_RESULT_WINDOW = "UI/Common/04_Game/KN_04Prf004ResultWindow";
    public const string PFAB_UI_04_LIFE_NOTICE_WINDOW = "UI/Common/04_Game/KN_04Prf005LifeNoticeWindow";
    public const string PFAB_UI_04_FRIEND_RANK_WINDOW = "UI/Common/04_Game/KN_04Prf007FriendRankWindow";
    public const string PFAB_UI_04_EPISODE_WINDOW = "UI/Common/04_Game/KN_04Prf008EpisodeWindow";
    public const string PFAB_UI_04_POPUP_SHAKE = "UI/Common/04_Game/KN_04PrfPopShake";
    public const string PFAB_UI_04_POPUP_SHUFFLE = "UI/Common/04_Game/KN_04PrfPopShuffle";
    public const string PFAB_UI_04_MES_NO_DROW = "UI/Common/04_Game/KN_04PrfMesNoDrow";
    /// <summary>
    /// The two slot UI prefabs differ only by the _L and _S suffix.
    /// </summary>
    public const string PFAB_UI_04_SLOT_L = "UI/Common/04_Game/KN_04PrfSlotUI_L";
    public const string PFAB_UI_04_SLOT_S = "UI/Common/04_Game/KN_04PrfSlotUI_S";
    public const string PFAB_UI_04_LAMP = "UI/Common/04_Game/KN_04PrfSlotLamp";
    public const string PFAB_UI_04_SCORE_LABEL = "UI/Common/04_Game/KN_04PrfScoreLabel";
    public const string PFAB_UI_04_SLOT_AULA = "UI/Common/04_Game/KN_04PrfSlotAula";
    public const string PFAB_UI_04_ITEM_LIST = "UI/Common/04_Game/KN_04PrfItemList";
    public const string PFAB_UI_04_LIZHI_01 = "UI/Common/04_Game/KN_04PrfSlotLizhi01";
    public const string PFAB_UI_04_LIZHI_02 = "UI/Common/04_Game/KN_04PrfSlotLizhi02";
    public const string PFAB_UI_04_LIZHI_03 = "UI/Common/04_Game/KN_04PrfSlotLizhi03";
    public const string PFAB_UI_04_SHAKE = "UI/Common/04_Game/KN_04PrfShake";
    public const string PFAB_UI_04_MORRY_METTER = "UI/Common/04_Game/KN_04PrfMorryMetter02";
    public const string PFAB_UI_04_SCORE_METTER = "UI/Common/04_Game/KN_04PrfScoreMetter";
    public const string PFAB_UI_04_EFFECT_KETTLE = "UI/Common/04_Game/KN_04PrfPuzzleEffGmkKettle";
    public const string PFAB_UI_04_EFFECT_HORIZONTAL = "UI/Common/04_Game/KN_04PrfPuzzleEffHorizontal";
    public const string PFAB_UI_04_EFFECT_SPREAD = "UI/Common/04_Game/KN_04PrfPuzzleEffSpread";
    public const string PFAB_UI_04_EFFECT_MUGCUP = "UI/Common/04_Game/KN_04PrfPuzzleEffGmkMugBreak";
    public const string PFAB_UI_04_FUKIDASHI = "UI/Common/04_Game/KN_04PrfFukidashi";	// ngui UI
    public const string PFAB_UI_04_KITCHEN_TIMER = "UI/Common/04_Game/KN_04PrfKitchenTimer";
    public const string PFAB_UI_04_PIECE_OBJECT = "UI/Common/04_Game/KN_04PrfPieceObject";
    public const string PFAB_UI_04_PIECE_BLACK = "UI/Common/04_Game/KN_04PrfPieceBlack";
    public const string PFAB_UI_04_PIECE_STONE = "UI/Common/04_Game/KN_04PrfPieceStone";
    public const string PFAB_UI_04_SLOT_BONUS = "UI/Common/04_Game/KN_04PrfSlotBonus";


    /// <summary>
    /// Debug and test prefabs live under UI/Common/PGTest and take the PFAB_UI_PG_ prefix; the map
    /// prefab and the daily-bonus texture listed among them use other roots, MAP and
    /// Texture/PGTest.
    /// </summary>
    public const string PFAB_UI_PG_DEBUG_MENU = "UI/Common/PGTest/KN_PGPrfDebugMenu";	 // デバッグメニュー
    public const string PFAB_UI_PG_DEBUG_GAMESELECT = "UI/Common/PGTest/KN_PGPrfGameSelect";
    public const string PFAB_UI_PG_SLOT_DEBUG_UI = "UI/Common/PGTest/KN_PGPrfSlotDbg";
    public const string PFAB_UI_PG_DEBUG_LEVELEDIT = "UI/Common/PGTest/KN_PGPrfLevelEditUI";
    public const string PFAB_UI_PG_DEBUG_CONNECT = "UI/Common/PGTest/KN_PGPrfConnectDbg";
    public const string PFAB_MAP_MAP01 = "MAP/Map01";		// マップ1
    public const string TEX_PGTEST_DAILYBONUS = "Texture/PGTest/DailyBonus";
    public const string PFAB_UI_PG_DEBUG_IABTEST = "UI/Common/PGTest/KN_PGPrfIABTestPrefab";
    public const string PFAB_UI_PG_DEBUG_EPISODE = "UI/Common/PGTest/KN_PGPrfEpisodeDbg";
    public const string PFAB_UI_PG_PIECESELECT_WINDOW = "UI/Common/PGTest/KN_PGPrfPieceSelWindow";
    public const string PFAB_UI_PG_SQUSELECT_WINDOW = "UI/Common/PGTest/KN_PGPrfSquareSelWindow";
    public const string PFAB_UI_PG_GMKSELECT_WINDOW = "UI/Common/PGTest/KN_PGPrfGmkSelWindow";
    public const string PFAB_UI_PG_EDIT_PIECEOP_WINDOW = "UI/Common/PGTest/KN_PGPrfEditPieceOpWindow";
    public const string PFAB_UI_PG_NUMBER_WINDOW = "UI/Common/PGTest/KN_PGPrfNumberWindow";	//! パズルデバッガ　数字入力用ウィンドウ

    /// <summary>
    /// These two paths drop the UI/ root and start at Common/, so they sit under a different
    /// top-level folder than the prefab constants above.
    /// </summary>
    public const string PFAB_ATS_00_ITEM = "Common/00_Common/KN_00AtsItem";
    public const string PFAB_ATS_04_PUZZLE = "Common/04_Game/KN_04AtsPuzzle";

    /// <summary>
    /// Builds a per-event path by zero-padding eventId to at least two digits. For eventId 2 and
    /// filePath Window the result is Event/02/Window; eventId 12 gives Event/12/..., and 123 keeps
    /// all three digits as Event/123/..., since D2 sets a minimum width, not a maximum.
    /// </summary>
    public static string getEventUIPath(int eventId, string filePath)
    {
        // A negative eventId keeps its sign, so -3 becomes -03; filePath is appended unchanged,
        // and a null filePath concatenates as empty, leaving a path that ends in the slash.
        string file = "Event/" + eventId.ToString("D2") + "/" + filePath;
        return file;
    }

}
