/*
 * Shows the logo prefab for LOGO_VIEW_TIME seconds, fades to black, then starts AppInitCheck with
 * "Title" as the scene to follow. The prefab is destroyed along with the scene.
 */
using UnityEngine;

/// <summary>
/// シーン：Logo
/// </summary>
public class Logo : SceneBase
{
	public enum E_Phase{
		INIT,
		VIEW,
		FADE_OUT,
		EXIT
	}
	
	private const float LOGO_VIEW_TIME = 1.5f;				// ロゴを表示する時間

	private GameObject prefabGo = null;						// Logoプレハブ

	private float fViewTime;
	private E_Phase ePhase;

	/// <summary>
	/// 初回実行
	/// </summary>
	public override void awakeScene()
	{
		// ロゴシーンのオブジェクト生成
		GUIManager gui = Singleton<GUIManager>.getInstance();
		prefabGo = gui.createPrefabForNGUI("UI/Mobile/01_CI/KN_01PrfLogoUI", SceneBase.config.getAnchor().transform, "LogoUI");		
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void updateScene()
	{
		switch(ePhase){
			case E_Phase.INIT:
				// Fade alpha is set to 0 on the first frame, before the view timer starts
				// counting.
				setFadeAlpha(0f);
				ePhase = E_Phase.VIEW;
				break;

			case E_Phase.VIEW:
				// Time.deltaTime is summed each frame; at 60 fps the 1.5 second limit is reached
				// after about 90 frames.
				fViewTime += Time.deltaTime;
				if(fViewTime >= LOGO_VIEW_TIME){
					fViewTime = 0f;
					setBlackFadeOut();
					ePhase = E_Phase.FADE_OUT;
				}
				break;

			case E_Phase.FADE_OUT:
				// Waits for the black fade started in VIEW; isFadeEnd returns true when no
				// GUIManager exists, so the wait then ends at once.
				if(isFadeEnd()){
					ePhase = E_Phase.EXIT;
				}	
				break;	
			
			case E_Phase.EXIT:
				//次のシーン
				sceneChange("AppInitCheck", false, new AppInitCheck.ExParam("Title"));
				break;
		}	
	}

	/// <summary>
	/// シーン終了時の処理
	/// </summary>
	public override void destroyScene()
	{
		if (prefabGo != null)
		{
			Destroy(prefabGo);
			
			prefabGo = null;
		}
		
	}

}
