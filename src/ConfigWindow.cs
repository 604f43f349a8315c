/*
 * Settings window that shows and toggles the saved BGM and SE flags, opens the help page and
 * offers a quit exit. makeContents reads SystemData's state object and shows each Off icon when
 * its flag is not 1. Each toggle changes the icon, the flag and the sound manager together, and
 * finalize saves the state. An optional Param supplies only the access-token flag exposed by
 * AccessTokenValidation.
 */
using UnityEngine;

public class ConfigWindow : WindowBase
{
	protected GameObject SeNoGo;
	protected GameObject BgmNoGo;

	protected SystemData.StateData data;

	public bool AccessTokenValidation
	{
		// Returns false when no Param was passed.
		get { return param == null ? false : param.accessTokenValidation; } 
	}
    
    public const int EXIT_BY_QUIT   = 1; /**  ゲーム終了  */
    
    private Param param;

	protected override GameObject makeContents(object param = null)
	{
        GameObject Contents = guiMng.createPrefabForNGUI(Resource.PFAB_UI_00_CONFIG_WINDOW, null, "Config");

		this.param = param as Param;
		
		this.BgmNoGo = Contents.transform.Find ("BGMButton/Off").gameObject;
		this.SeNoGo = Contents.transform.Find ("SEButton/Off").gameObject;
		
		data = SystemData.getStateData ();
		
		// データから状況を参照して、表示をそろえる
		int BgmState = data.nBgmFlag;
		int SeState = data.nSeFlag;
		
		if (BgmState == 1) {	// 状態が１の時には、BGM No画像をけす
			BgmNoGo.SetActive(false);
		}
		else{
			BgmNoGo.SetActive(true);
		}
		
		if (SeState == 1) {	// 状態が１の時には、SE No画像をけす
			SeNoGo.SetActive(false);			
		}
		else{
			SeNoGo.SetActive(true);
		}

        // In the TGS version, the help button is disabled.
        if (VersionData.IsVersion(VersionData.E_VER.TGS)) {
            BlueButton tgsHelpBtn = Contents.transform.Find ("HELPButton").GetComponent<BlueButton> ();
            tgsHelpBtn.Enabled = false;
        }

        // Gives the quit button its own click sound effect; the other buttons keep theirs.
        FixImageButton[] fb = Contents.GetComponentsInChildren<FixImageButton>();
        if (fb != null)
        {
            foreach (FixImageButton btn in fb)
            {
                if (btn.gameObject.name == "QUITButton")
                {
                    btn.setBtnClickSeId((int)SoundManager.E_SeId.QUIT);   
                }
            }
        }

		return (Contents);	
	}
	
	/// <summary>
	/// Decides from the Off icon, not from data.nBgmFlag. A visible icon means BGM is off, so it
	/// hides the icon, sets the flag to 1 and turns BGM on; otherwise it does the reverse with flag
	/// 0.
	/// </summary>
	protected void toggleBgmNoIcon()
	{
		// no用の状態を取る
		if(BgmNoGo.activeSelf == true)
		{// send on
			BgmNoGo.SetActive(false);
			data.nBgmFlag = 1;
			sndMng.EnableBGM = true;
		}
		else
		{// send off
			BgmNoGo.SetActive(true);
			data.nBgmFlag = 0;
			sndMng.EnableBGM = false;
		}
	}
	
	/// <summary>
	/// Does the same toggle for SE, driven by the SE Off icon, with data.nSeFlag and
	/// sndMng.EnableSe.
	/// </summary>
	protected void toggleSeNoIcon()
	{
		// no用の状態を取る
		if(SeNoGo.activeSelf == true)
		{// send on
			SeNoGo.SetActive(false);
			data.nSeFlag = 1;
			sndMng.EnableSe = true;
		}
		else
		{// send off
			SeNoGo.SetActive(true);
			data.nSeFlag = 0;
			sndMng.EnableSe = false;
		}
	}

	protected override void buttonClickNotify(GameObject ClickGo, string name)
	{
		switch (name) {
			case "BGMButton":				
				toggleBgmNoIcon();
				break;
				
			case "QUITButton":
				close(EXIT_BY_QUIT);
				break;

			case "HELPButton":
				Application.OpenURL(KannaSetting.HelpPageUrl);
				break;
				
			case "SEButton":
				toggleSeNoIcon();
				break;
		}
	}
	
	protected override void finalize()
	{
		// Flag changes are written to storage only here, when the window is finalized.
		SystemData.saveState();
	}
    
    public class Param
    {
        public bool accessTokenValidation;
        
        public Param(bool isValidation)
        {
            accessTokenValidation = isValidation;
        }
    }
}
