/*
 * Shows the player's star count, the title chosen from it, and a paged grid of six guest images,
 * loading each page's asset bundles before placing them. makeContents reads the Param, builds the
 * prefab, collects the six Guest marker objects and starts the phase machine at LOAD_SECRET_DATA.
 * updateWindow then requests the secret image (index 0) and each id on the current page, and once
 * the AssetBundleManager reports loaded it creates the images at the marker positions and waits
 * for input. Arrow clicks destroy the page's images and restart loading for the new page, while
 * aryDownload stops any id from being requested twice.
 */
using System;
using UnityEngine;
using ProjectCommon;

/// <summary>
/// 実績ウィンドウ
/// </summary>
public class AchievementWindow : WindowBase
{
	// ------------------------------------------------------------
	// 公開メンバ変数

	public enum E_Phase
	{
		/// <summary>
		/// Default value of ePhase before makeContents sets LOAD_SECRET_DATA; updateWindow does
		/// nothing in this state.
		/// </summary>
		INIT,
		LOAD_SECRET_DATA,
		LOAD_CHAR_DATA,
		LOAD_ASSET_BUNDLE,
		WAIT_INPUT,
	};

	// ------------------------------------------------------------
	// 限定公開メンバ変数

	// ------------------------------------------------------------
	// 非公開メンバ変数
	/// AchievementWindowのパラメータクラス
	public class Param
	{
		/// <summary>
		/// Total stars, shown as a number and passed to AchievementData.getProfesName to pick the
		/// title text.
		/// </summary>
		public int	nStarNum;
		/// <summary>
		/// Number of owned characters; ids 1 to nCharNum get their own image, and higher slots show
		/// the secret image.
		/// </summary>
		public int	nCharNum;
	};
	
	private AchievementWindow.Param		param;
	
    private E_Phase          			ePhase;
	private AssetBundleManager			assetMng;
	
	private int							nLoadChar;
	/// <summary>
	/// Count of slots on the current page already handled in LOAD_CHAR_DATA, from 0 to 6; reset to
	/// 0 on every page change.
	/// </summary>
	private int							nEndLoadChar;
	
	private int 						nNowCharPage;
	private int							nMaxCharPage;
	private GameObject					goPrevBtn;
	private GameObject					goNextBtn;
	private UILabel						lblPages;
	
	/// <summary>
	/// Asset id 0 is reserved for the secret image, so aryDownload index 0 tracks it and character
	/// ids start at 1.
	/// </summary>
	private static readonly int			SECRET_IMAGE_NUM = 0;
	
	private GameObject[]				aryCharGo;
	private GameObject[]				aryGuestGo;
	private bool[]						aryDownload;
	private const string				ASSET_NAME = "kn_prf03_achievement_guest_";
	
	
	private static readonly int			PAGE_CHAR = 6;

	// ------------------------------------------------------------
	// 公開メソッド

	protected override void awakeWindow()
	{
		this.assetMng = Singleton<AssetBundleManager>.getInstance();
	}

	protected override GameObject makeContents( object param = null )
	{
		this.param = param as Param;
		this.nLoadChar = this.param.nCharNum;
		this.nNowCharPage = 1;
		// One page per six owned characters rounded up, plus one extra page: 13 characters gives
		// 12/6+2 = 4 pages, where page 3 holds id 13 and five secret slots and page 4 shows only
		// secret images.
		this.nMaxCharPage = (this.nLoadChar-1)/PAGE_CHAR + 2;

		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		GameObject obConfig = guiMng.createPrefabForNGUI("UI/Common/03_Select/KN_03Prf013AchievementWindow",null,"AchievementWindow");
		
		Transform trRoot = obConfig.transform;
		
		//前ページボタン
		this.goPrevBtn = trRoot.Find("CharBg_All/ArrowPanel/PrevArrow").gameObject;
		//次ページボタン
		this.goNextBtn = trRoot.Find("CharBg_All/ArrowPanel/NextArrow").gameObject;
		
		// The window starts on page 1, so there is no previous page.
		this.goPrevBtn.SetActive(false);
		
		//獲得ポイント
		Transform trGetPoint = trRoot.Find("Stars Earned/LabelGetStarNum"); 
		UILabel lblGetPoint = trGetPoint.GetComponent<UILabel>();
		lblGetPoint.text = this.param.nStarNum.ToString();
		
		//獲得称号
		Transform trProfesName = trRoot.Find("Rank/LabelProfesName"); 
		UILabel lblProfesName = trProfesName.GetComponent<UILabel>();
		lblProfesName.text = AchievementData.getProfesName(this.param.nStarNum);
		
		//獲得枚数（x/y）
		Transform trNowMaxPage = trRoot.Find("CharBg_All/LabelPage");
		this.lblPages = trNowMaxPage.GetComponent<UILabel>();
		this.lblPages.text = this.nNowCharPage.ToString()+" / "+this.nMaxCharPage.ToString();

		//カードゲストと同じ座標を持つオブジェクトを取得
		//ui:キャラクターオブジェクト
		this.aryCharGo = new GameObject[PAGE_CHAR];
		//ui:ゲストオブジェクト
		this.aryGuestGo = new GameObject[PAGE_CHAR];
		// The page is 1 here, so this finds Guest1 to Guest6 for aryGuestGo[0..5]; these markers
		// are reused for every page.
		for(int i=1; i<=PAGE_CHAR; i++)
		{
			this.aryGuestGo[i-1] = trRoot.Find("Guest"+(i-(this.nNowCharPage-1)*PAGE_CHAR).ToString()).gameObject;
		}

		//キャラ読み込み判定用
		this.aryDownload = new bool[this.nLoadChar+1];
		// Indexed by asset id, with 0 for the secret image and 1 to nCharNum for characters, hence
		// the +1 in the size.
		for(int i=0; i<=this.nLoadChar; i++)
		{
			this.aryDownload[i] = false;
		}
		
		this.ePhase = E_Phase.LOAD_SECRET_DATA;
		
		return obConfig;
	}

	/// <summary>
	/// 毎フレームのウィンドウ更新処理.
	/// </summary>
	protected override void updateWindow()
	{
		switch( this.ePhase )
		{
			//WindowBaseで画像アップデート
			case E_Phase.INIT:
			{
				break;
			}
			//シークレットページの要素
			case E_Phase.LOAD_SECRET_DATA:
			{
				// The request is made only while the manager reports loaded, so one download is
				// started at a time.
				if (this.assetMng.IsLoaded)
				{
					this.loadCharaData((uint)SECRET_IMAGE_NUM);
					this.aryDownload[SECRET_IMAGE_NUM] = true;
					this.ePhase = E_Phase.LOAD_CHAR_DATA;
				}
				break;
			}
			//各ページ要素
			case E_Phase.LOAD_CHAR_DATA:
			{
				// Asset id of the next slot is the slot number plus the ids on earlier pages; on
				// page 2 with nEndLoadChar 0 this gives 7.
				int loadNum = this.nEndLoadChar+1 + ((this.nNowCharPage-1)*PAGE_CHAR);
				//6ページ読み込んだら
				if( this.nEndLoadChar == PAGE_CHAR || this.nLoadChar < loadNum)
				{
					// Reached after six slots, or when the next id exceeds the owned count; the
					// second test also keeps loadNum inside aryDownload.
					this.ePhase = E_Phase.LOAD_ASSET_BUNDLE;
				}
				else
				{
					if (this.assetMng.IsLoaded)
					{
						//ロードしてない画像があるならロードする
						if(this.aryDownload[loadNum] == false){
							// Ids already requested on an earlier visit are skipped but still
							// counted, so returning to a page starts no new download.
							this.loadCharaData((uint)loadNum);
							this.aryDownload[loadNum] = true;
						}
						this.nEndLoadChar++;				//アセットバンドルのロードが終わったフラグ
					}
				}
				break;
			}
			case E_Phase.LOAD_ASSET_BUNDLE:
			{
				if (this.assetMng.IsLoaded)
				{
					// Walks the page's ids, so page 2 covers 7 to 12; the array index below
					// subtracts the earlier pages to get 0 to 5.
					for(int i=(this.nNowCharPage*PAGE_CHAR)-PAGE_CHAR+1; i<=this.nNowCharPage*PAGE_CHAR; i++)
					{
						GameObject marker = this.aryGuestGo[i-(this.nNowCharPage-1)*PAGE_CHAR-1];
						GameObject obj;
						//ユーザーが持っているカード数より小さいカードをなら
						if(i <= this.nLoadChar)
						{
							obj = this.loadGuestChara((uint)i,marker);
						}else{
							// Slots past the owned count use the secret image, which was requested
							// in LOAD_SECRET_DATA.
							obj = this.loadGuestChara((uint)SECRET_IMAGE_NUM,marker);
						}
						this.aryCharGo[i-(this.nNowCharPage-1)*PAGE_CHAR-1] = obj;
							obj.transform.localPosition = marker.transform.localPosition;
						
						// The marker only supplies position, parent and depth, and is hidden once
						// the image takes its place.
						marker.SetActive(false);
					}
					
					this.ePhase = E_Phase.WAIT_INPUT;
				}
				break;
			}
			case E_Phase.WAIT_INPUT:
			{
				break;
			}
		}
	}

	protected override void buttonClickNotify( GameObject ClickGo, string name )
	{
		switch( this.ePhase )
		{
			case E_Phase.WAIT_INPUT:
			{
					switch( name )
					{
						case "EndButton":
						{
							close(new WindowBase.CloseResult(WindowBase.EXIT_BY_OK));
							break;
						}
						case "NextArrow":
						case "PrevArrow":
						{
							//前のキャラオブジェクトを削除
							for(int i = 0; i<this.aryCharGo.Length; i++)
							{
								// Destroys the six images of the page being left; the new page's
								// images are created again in LOAD_ASSET_BUNDLE.
								GameObject.Destroy(this.aryCharGo[i]);
							}
							// Resets the slot count so LOAD_CHAR_DATA walks the new page from its
							// first slot.
							this.nEndLoadChar = 0;
							
							if( name == "NextArrow"){
								//前ページボタンを表示
								this.goPrevBtn.SetActive(true);
								this.nNowCharPage++;
								// Hiding the next arrow on the last page keeps nNowCharPage from
								// going past nMaxCharPage.
								if(this.nNowCharPage == this.nMaxCharPage){
									//次ページボタンを削除
									this.goNextBtn.SetActive(false);
								}
							}else if( name == "PrevArrow"){
								//次ページボタンを表示
								this.goNextBtn.SetActive(true);
								this.nNowCharPage--;
								if(this.nNowCharPage == 1){
									//前ページボタンを削除
									this.goPrevBtn.SetActive(false);
								}
							}
							
							this.ePhase = E_Phase.LOAD_CHAR_DATA;
							this.lblPages.text = this.nNowCharPage.ToString()+" / "+this.nMaxCharPage.ToString();
							
							// The markers were hidden when the previous page was placed, so they
							// are shown again until the new images replace them.
							for(int i =1; i <= this.aryGuestGo.Length; i++)
							{
								this.aryGuestGo[i-1].SetActive(true);
							}
							
							break;
						}
					}
				
				break;
			}
		}
	}
	
	//ui:AchievementWindowのゲストデータロード
	private void loadCharaData(uint stageId)
	{
		uint charImage_id = stageId;
		string charPath = AchievementWindow.getCharacterPath(charImage_id);

		// Only starts the bundle download; the object is created later by loadGuestChara once the
		// manager reports loaded.
		this.assetMng.downloadAssetBundle(charPath);

	}

	//ui:AchievementWindowでマーカーをキャラオブジェクトでいれかえ
	private GameObject loadGuestChara(uint stageId ,GameObject guestGo){
		// Returns null when the marker is missing or has no DepthMarker, and then no object is
		// created.
		if (guestGo == null)
		{
			DebugUtil.LogWarning("Marker Object is null");
			return null;
		}
		
		DepthMarker marker = guestGo.GetComponent<DepthMarker>();
		if (marker == null)
		{
			DebugUtil.LogWarning("Not Attached Marker!");
			return null;
		}
		
		uint charImage_id = stageId;
		string charPath = AchievementWindow.getCharacterPath(charImage_id);
		
		// Creates the image under the marker's parent and then gives it the marker's base depth,
		// so it draws at the marker's layer.
		GameObject obj = assetMng.createObject(charPath, guestGo.transform.parent);
		
		guiMng.setWidgetDepth(obj, marker.nBaseDepth);

		return obj;
	}

	/// <summary>
	/// キャラクター名からアセットバンドルのパスを取得.
	/// </summary>
	/// <param name="charaId">キャラクタID.</param>
	/// <returns>アセットパス.</returns>
	public static string getCharacterPath(uint charaId)
	{
		// Pads the id to three digits, so id 7 gives ASSET_NAME followed by 007 and id 13 gives
		// ASSET_NAME followed by 013.
		return ASSET_NAME + charaId.ToString("D3");
	}


	// ------------------------------------------------------------
	// 限定公開メソッド

	// ------------------------------------------------------------
	// 非公開メソッド
}
