/*
 * Drives one stage button on the map. init finds the button's Chip, Text and three star sprites,
 * shows the level number, and makes every UIMessage under the button forward clicks to
 * mapWindow.clickChip with this level. Without the clear effect, the stars are shown at once
 * according to nAchieve. With it, the stars start hidden at five times their scale, and update
 * (called each frame after init) reveals them one at a time before asking mapWindow to move on.
 */
using UnityEngine;		// Unityクラス使うのに必要

public class StageButton {

	private const float SHOW_STAR_MIN = 0.3f;
	
	private MapWindow mapWindow;

	private UIButton btn;
	private UILabel text;

	private Transform star01Trn;
	private Transform star02Trn;
	private Transform star03Trn;
	
	private UISprite spStar01;
	private UISprite spStar02;
	private UISprite spStar03;
	
	private Vector3 vStar01OrigScale;
	private Vector3 vStar02OrigScale;
	private Vector3 vStar03OrigScale;
	
	private int nLevelNum;
	private int nAchieve;
	
	/// <summary>
	/// Seconds left before the next star appears, counted down by frame time in showStarEffect.
	/// </summary>
	private float nShowStarMin;
	
	/// <summary>
	/// Number of stars the clear effect has revealed so far. It starts at 0.
	/// </summary>
	private int nShowStarNum;

	public StageButton() {
		
	}
	
	public void init(MapWindow mapWindow, Transform button, int nLevelNum, int nAchieve, bool bClearEffe) {
		this.mapWindow = mapWindow;
		this.nLevelNum = nLevelNum;
		this.nAchieve = nAchieve;
		
		Transform trBtn = button.Find("Chip");

		Transform trText = button.Find("Text");
		
		Transform trStars = button.Find("Stars");
		star01Trn = trStars.transform.Find("star01");
		star02Trn = trStars.transform.Find("star02");
		star03Trn = trStars.transform.Find("star03");
		spStar01 = star01Trn.GetComponent<UISprite>();
		spStar02 = star02Trn.GetComponent<UISprite>();
		spStar03 = star03Trn.GetComponent<UISprite>();
				
		btn = trBtn.GetComponent<UIButton>();
		text = trText.GetComponent<UILabel>();
		
		Configure config = AccessInstance<Configure>.getComponent();
		text.bitmapFont = config.getFont();
		text.text = nLevelNum.ToString();
		
		UIMessage[] uiMessages = button.GetComponentsInChildren<UIMessage>();
		foreach (UIMessage uiMessage in uiMessages) {
			uiMessage.addEventListener(UIMessage.E_Event.CLICK, onButtonClick);
		}

		if (bClearEffe) {
			spStar01.enabled = false;
			spStar02.enabled = false;
			spStar03.enabled = false;
			
			vStar01OrigScale = star01Trn.localScale;
			vStar02OrigScale = star02Trn.localScale;
			vStar03OrigScale = star03Trn.localScale;
			
			star01Trn.localScale = new Vector3(star01Trn.localScale.x * 5, star01Trn.localScale.y * 5, 0.0f);
			star02Trn.localScale = new Vector3(star02Trn.localScale.x * 5, star02Trn.localScale.y * 5, 0.0f);
			star03Trn.localScale = new Vector3(star03Trn.localScale.x * 5, star03Trn.localScale.y * 5, 0.0f);
			
			nShowStarMin = SHOW_STAR_MIN;
		} else {
			// nAchieve 3, or any value not listed, leaves all three stars visible.
			switch (nAchieve)
			{
				case 0:
					spStar01.enabled = false;
					spStar02.enabled = false;
					spStar03.enabled = false;
					break;
				case 1:
					spStar02.enabled = false;
					spStar03.enabled = false;
					break;

				case 2:
					spStar03.enabled = false;
					break;
			}
		}
	}

	public void update() {
		showStarEffect();
	}
	
	public void setEnable(bool flg) {
		btn.isEnabled = flg;
	}
	
	public void designChange() {
	}
	
	/**
	 * ボタンのクリックイベント
	 */
	private void onButtonClick(UIMessage message, object param) {
		mapWindow.clickChip(nLevelNum);
	}
	
	/// <summary>
	/// Example with nAchieve 2: star 1 appears after 0.3 s and star 2 after 0.6 s, each with sound
	/// 9 and a 0.5 s scale tween back to its saved size. In the call that shows star 2 the count
	/// matches, so sceneMoveEffect and sound 10 run. With nAchieve 0, they run on the first call.
	/// </summary>
	private void showStarEffect() {
		if (nShowStarNum != nAchieve) {
			nShowStarMin -= Time.deltaTime;
			if (nShowStarMin <= 0) {
				nShowStarMin = SHOW_STAR_MIN;
				nShowStarNum++;
				
				SoundManager sm = Singleton<SoundManager>.getInstance();
				sm.playSe(9, false, 1.0f, 1.0f, 0.0f);
				
				switch (nShowStarNum) {
				case 1:
					spStar01.enabled = true;
					TweenScale.Begin(star01Trn.gameObject, 0.5f, vStar01OrigScale);
					break;
				case 2:
					spStar02.enabled = true;
					TweenScale.Begin(star02Trn.gameObject, 0.5f, vStar02OrigScale);
					break;
				case 3:
					spStar03.enabled = true;
					TweenScale.Begin(star03Trn.gameObject, 0.5f, vStar03OrigScale);
					break;
				}
			}
		}
		
		// This check sits outside the timer branch, so once the count matches it runs on every
		// later call.
		if (nShowStarNum == nAchieve) {
			mapWindow.sceneMoveEffect();
			Singleton<SoundManager>.getInstance().playSe(10, false, 1.0f, 1.0f, 0.0f);
		}
	}
}
