using UnityEngine;

/// <summary>
/// 画面全体のフェード用オブジェクト
/// A full-screen filter sprite (KN_00PrfFilter) in its own panel; GUIManager drives it every
/// frame through update().
/// </summary>
public class FaderObj
{
	private GameObject panelGo;
	private UISprite sprite;
	private float fColor;
	private float fAlpha;
	private float fStartAlpha;
	private float fEndAlpha;
	private float fFadeTime;
	private float fNowTime;
	private bool bFade = false;

	public FaderObj()
	{
	}

	/// <summary>
	/// 初期化. 親の下に指定デプスのパネルを作り、非表示にしておく
	/// </summary>
	public void initialize(Transform parent, int depth, Vector3 pos)
	{
		GUIManager guiMng = Singleton<GUIManager>.getInstance();
		UIPanel panel = guiMng.createUIPanel("Fader", parent);
		panel.depth = depth;
		panelGo = panel.gameObject;
		panelGo.transform.localPosition = pos;
		GameObject go = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_FILTER, panelGo.transform, "FadeSprite");
		sprite = go.GetComponent<UISprite>();
		setEnable(false);
	}

	/// <summary>
	/// フェードの更新. 毎フレーム呼ばれる
	/// </summary>
	public void update()
	{
		if (!bFade)
		{
			return;
		}
		fNowTime += Time.deltaTime;
		if (fNowTime >= fFadeTime)
		{
			bFade = false;
			setAlpha(fEndAlpha);
			// A fade that ends clear takes the curtain away.
			if (fEndAlpha <= 0.0f)
			{
				setEnable(false);
			}
			return;
		}
		setAlpha(fStartAlpha + (fEndAlpha - fStartAlpha) * fNowTime / fFadeTime);
	}

	public void setBlackFade(float startAlpha, float endAlpha, float fadeTime)
	{
		startFade(0.0f, startAlpha, endAlpha, fadeTime);
	}

	public void setWhiteFade(float startAlpha, float endAlpha, float fadeTime)
	{
		startFade(1.0f, startAlpha, endAlpha, fadeTime);
	}

	// A time of zero or less finishes on the next update.
	private void startFade(float color, float startAlpha, float endAlpha, float fadeTime)
	{
		fColor = color;
		fStartAlpha = startAlpha;
		fEndAlpha = endAlpha;
		fFadeTime = fadeTime;
		fNowTime = 0.0f;
		bFade = true;
		setEnable(true);
		setAlpha(startAlpha);
	}

	public void setEnable(bool flag)
	{
		if (panelGo != null)
		{
			panelGo.SetActive(flag);
		}
	}

	public void setAlpha(float alpha)
	{
		fAlpha = alpha;
		if (sprite != null)
		{
			sprite.color = new Color(fColor, fColor, fColor, fAlpha);
		}
	}

	public bool isActive()
	{
		return panelGo != null && panelGo.activeSelf;
	}

	public bool isFadeEnd()
	{
		return !bFade;
	}

	public void finalize()
	{
		if (panelGo != null)
		{
			Object.Destroy(panelGo);
		}
		panelGo = null;
		sprite = null;
	}
}
