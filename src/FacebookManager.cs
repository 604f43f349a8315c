/*
 * Wraps the Facebook Unity SDK in a singleton that handles initialisation, login and logout, feed
 * sharing, app requests, Graph API calls, profile loading and canvas payments. Calls that touch
 * the user's data first go through validateAccessToken, which queries /me/permissions and answers
 * through a bool callback. A false answer logs the user out and passes null to the caller's
 * delegate instead of a result. profileDel and validateTokenDel are shared fields that each new
 * call overwrites. update reads UnityEngine.Time.deltaTime, so it must be ticked every frame for
 * the REQUESTING_DEBUG timeout to run.
 */
using Facebook.Unity;
using System.Collections.Generic;
using System;

public class FacebookManager:Singleton<FacebookManager>,ISingleTon
{
	/// <summary>
	/// Seconds that update lets pass in the REQUESTING_DEBUG phase before it drops the stored
	/// result delegates; at 0.016s per frame that is about 125 frames.
	/// </summary>
	private const float RESPONCE_TIME = 2;
	public const int GET_PROFILE_ERROR = -1; //取得玩家資料失敗
	public const int GET_PROFILE_SUCCESS = 0; //取得玩家資料成功
	enum E_Phase
	{
		WAIT_REQUEST = 0,
		REQUESTING_DEBUG = 1,
		REQUESTING = 2
	}

	private const string sPerm = "user_friends";
	private E_Phase ePhase;
	/// <summary>
	/// Time accumulated in REQUESTING_DEBUG; it is reset to 0 when it reaches RESPONCE_TIME.
	/// </summary>
	private float fTime;

	private InitDelegate initCB;
	private FacebookDelegate<IGraphResult> fbGraphDel;
	private FacebookDelegate<ILoginResult> fbLoginDel;
	private FacebookDelegate<IAppRequestResult> fbAppReqDel;
	private FacebookDelegate<IShareResult> fbShareDel;
	private FacebookDelegate<IPayResult> fbPayDel;

	//FB
	private FBPublicProfile userProfile;
	/// <summary>
	/// Holds only the latest caller of getMyProfile, so a second request sent before the first
	/// reply replaces the delegate that both replies will invoke.
	/// </summary>
	private getProfileDelegate profileDel;
	private validateAccessTokenDelegate validateTokenDel;
	public delegate void getProfileDelegate(int code);
	public delegate void validateAccessTokenDelegate(bool granted );

	public FacebookManager():base()
	{
	}

	public string userID{
		get{ return AccessToken.CurrentAccessToken.UserId; }
	}

	//是否有登入檢查  
	public bool isLogin{
		get{ return FB.IsLoggedIn; }
	}

	/// <summary>
	/// Yields the current token string, or an empty string when there is no token or reading it
	/// throws, so callers never get null.
	/// </summary>
	public string accessToken
	{
		get
		{
			string s = string.Empty;
			try
			{
				AccessToken access = AccessToken.CurrentAccessToken;
				if (access != null)
				{
					s = access.TokenString;
				}
				return s;
			}
			catch (Exception e)
			{
				DebugUtil.LogWarning("AccessToken exception:{0}",e.Message);
				return string.Empty;
			}
		}
	}


	public FBPublicProfile Profile{
		get{ 
			if(userProfile != null){
				return userProfile;
			}
			return null;
		}
	}

	public	override	void	update(){
		switch (ePhase)
		{
		case E_Phase.WAIT_REQUEST:
			break;
		// Adds each frame's deltaTime; once the sum reaches 2 seconds, every pending delegate is
		// dropped and the phase returns to WAIT_REQUEST. WAIT_REQUEST and REQUESTING do nothing
		// here.
		case E_Phase.REQUESTING_DEBUG:
			fTime += UnityEngine.Time.deltaTime;
			if (fTime >= RESPONCE_TIME)
			{
				fTime = 0;
				if (fbGraphDel != null || fbLoginDel != null || fbAppReqDel != null || fbShareDel != null || fbPayDel != null)
				{
					fbGraphDel = null;
					fbLoginDel = null;
					fbAppReqDel = null;
					fbShareDel = null;
					fbPayDel = null;
				}
				ePhase = E_Phase.WAIT_REQUEST;
			}
			break;
		case E_Phase.REQUESTING:
			break;
		}
	}

	//==========init==========
	public void initFB(InitDelegate icbd,HideUnityDelegate hide)
	{
		initCB = icbd;
		DebugUtil.Log("GraphAPI:"+FB.GraphApiVersion);
		// initCallBack is passed instead of initCB, so a null delegate given to initFB is skipped
		// rather than invoked.
		FB.Init(initCallBack,hide);
	}

	void initCallBack()
	{
		if (initCB != null) {
			initCB ();
		}
	}


	//==========login==========
	public void loginFB(Facebook.Unity.FacebookDelegate<ILoginResult> fd)
	{
		// Only the single read permission in sPerm is requested, and the result goes straight to
		// fd without validation.
		List<string> permissions = new List<string>();
		permissions.Add(sPerm);
		FB.LogInWithReadPermissions(permissions, fd);
	}

	//==========logout==========
	public void logoutFB()
	{
		FB.LogOut();
	}

	//==========feed==========
	public void feedFB(FacebookFeedData data,FacebookDelegate<IShareResult> fd)
	{
		// A failed validation logs out and calls fd with null, so fd must accept a null result.
		Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
			{
				if(!grant){
					logoutFB();
					fd(null);
				}else{
					string userId = AccessToken.CurrentAccessToken.UserId;
					// Empty link or picture strings become null URIs instead of being passed to
					// the Uri constructor.
					FB.FeedShare(userId, string.IsNullOrEmpty(data.sLink) ? null : new Uri(data.sLink), data.sLinkName, data.sLinkCaption, data.sLinkDescription,
						string.IsNullOrEmpty(data.sPicture) ? null : new Uri(data.sPicture), string.Empty, fd);
				}
			});
	}

	//==========invite==========
	public void appRequestFB(FacebookAppRequestData data,FacebookDelegate<IAppRequestResult> fd)
	{
		Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
			{
				if(!grant){
					logoutFB();
					fd(null);
				}else{
					// A null recipient array stays null rather than becoming an empty list.
					List<string> sTos = data.sTo != null ? new List<string>(data.sTo) : null;
					FB.AppRequest(data.sMessage, sTos, null, null, null,data.sData, data.sTitle,fd);
				}
			});
	}

	//==========users info==========
	public void callAPIFB(string sEndPt, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData)
	{
		// Shared gate for Graph calls: the endpoint is called only after validation succeeds;
		// otherwise callback receives null, which getProfileCallBack turns into an error through
		// its catch.
		Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
			{
				if(!grant){
					logoutFB();
					callback(null);
				}else{
					FB.API(sEndPt, method, callback, formData);
				}
			});
	}
	


	public void getMyProfile(getProfileDelegate callBack){
		if(isLogin){
			profileDel = callBack;
			// Asks only for id, name and locale; when not logged in, callBack is never invoked and
			// only a warning is logged.
			callAPIFB("/me?fields=id,name,locale", HttpMethod.GET,getProfileCallBack, null);
		}else{
			DebugUtil.LogWarning("not login");
		}
	}

	/// <summary>
	/// Invokes profileDel once per reply: GET_PROFILE_ERROR on an error string or any exception,
	/// including the one a null result raises, and GET_PROFILE_SUCCESS otherwise. The loading
	/// indicator is hidden only on the error paths.
	/// </summary>
	void getProfileCallBack(IGraphResult result)
	{
		bool bFailed = false;
		try
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				bFailed = true;
				Singleton<LoadObject>.getInstance().noShowLoad();
				if(profileDel != null){
					profileDel(FacebookManager.GET_PROFILE_ERROR);
				}
				return;
			}

			string raw = result.RawResult;
			if(raw != null){
				// A null RawResult leaves the earlier userProfile in place, yet success is still
				// reported.
				userProfile = LitJson.JsonMapper.ToObject<FBPublicProfile>(raw);
			}
		}catch(Exception){
			bFailed = true;
			Singleton<LoadObject>.getInstance().noShowLoad();
			if(profileDel != null){
				profileDel(FacebookManager.GET_PROFILE_ERROR);
			}
		}finally{
			// bFailed stops the finally block from sending a success code after an error was
			// reported, since finally also runs after the early return.
			if(!bFailed && profileDel != null){
				profileDel(FacebookManager.GET_PROFILE_SUCCESS);
			}
		}
	}

	public void getInvitableFriends(FacebookDelegate<IGraphResult> callback)
	{
		getInvitableFriends("me", callback);
	}

	public void getInvitableFriends(string sId="me",FacebookDelegate<IGraphResult> callback=null)
	{
		callAPIFB(sId + "/invitable_friends", HttpMethod.GET, callback, null);
	}
		
	//==========pay==========
	public void requestPay(FacebookPayData data,FacebookDelegate<IPayResult> callback)
	{
		Singleton<FacebookManager>.getInstance().validateAccessToken((bool grant) => 
			{
				if(!grant){
					logoutFB();
					callback(null);
				}else{
					Facebook.Unity.FB.Canvas.Pay(
						product: data.sProduct,
						action: data.sAction,
						quantity: data.nQuantity,
						quantityMin: data.nQuantityMin,
						quantityMax: data.nQuantityMax,
						requestId: data.sRequestId,
						pricepointId: data.sPricePointId,
						testCurrency: data.sTestCurrency,
						callback: callback);
				}
			});
	}

	public bool checkCancelErrorCode(IResult result)
	{
		long errorCode = 0;

		if (result == null)
		{
			return false;
		}

		if (!result.ResultDictionary.ContainsKey("error_code"))
		{
			return false;
		}

		// The cast expects the SDK to have parsed error_code as a long; a null result or missing
		// key returns false, and only the exact value 4201 returns true.
		errorCode = (long)result.ResultDictionary["error_code"];

		if (errorCode == 4201)
		{
			return true;
		}

		return false;
	}

	//==========flash特有的續token功能==========
	public void renewMobileAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
	{
		logoutFB();
	}

	public void validateAccessToken(validateAccessTokenDelegate callBack){
		// Each request keeps its own callback and restores it when its reply arrives.
		validateTokenDel = callBack;
		try{
			if(isLogin){
				if(AccessToken.CurrentAccessToken != null){
					string url = string.Format("/me/permissions?access_token={0}",AccessToken.CurrentAccessToken.TokenString);
					FB.API(url, HttpMethod.GET, (IGraphResult r) => {
						validateTokenDel = callBack;
						validateTokenCallback(r);
					});
				}
			}else{
				// Being logged out counts as a failed validation: the SDK logs out and the
				// callback gets false synchronously.
				DebugUtil.LogWarning("not login");
				logoutFB();
				validateTokenDel(false);
			}
		}catch(Exception e){
			// Any exception while building or sending the request also ends in logout and false.
			DebugUtil.LogWarning("validateAccessToken exception:"+e.Message);
			logoutFB();
			validateTokenDel(false);
		}
	}

	void validateTokenCallback(IGraphResult result)
	{
		// An SDK error string yields false without logging out, unlike the later failure paths.
		if (!string.IsNullOrEmpty(result.Error))
		{
			if(validateTokenDel != null){
				validateTokenDel(false);
			}
			return;
		}
		IDictionary<string, object> resultDic = result.ResultDictionary;
		try{
			// A reply with an error key or without a data key fails validation at once, also
			// without logging out.
			if (resultDic.ContainsKey("error") || !resultDic.ContainsKey("data")) {
				validateTokenDel(false);
				return ;
			}
			IList<object> objs;
			if (Facebook.Unity.Utilities.TryGetValue(resultDic, "data", out objs)) {
				foreach (object obj in objs) {
					IDictionary<string, object> dict = obj as IDictionary<string, object>;
					if(dict == null){
						continue;
					}
					string value;
					string permission;
					// Entries that are not dictionaries, or whose status is missing or is not
					// "granted" in any letter case, are skipped; the first granted public_profile
					// entry ends the scan with true. For example,
					// [{permission:user_friends,status:granted},{permission:public_profile,status:declined}]
					// has no match and falls through to logout.
					if (!Facebook.Unity.Utilities.TryGetValue(dict, "status", out value) || 
						!value.Equals("granted", StringComparison.InvariantCultureIgnoreCase)) {
						continue;
					}
					if (Facebook.Unity.Utilities.TryGetValue(dict, "permission", out permission) &&
						permission.Equals("public_profile", StringComparison.InvariantCultureIgnoreCase)) {
						validateTokenDel(true);
						return ;
					}
				}
			}
			// Reached when data holds no granted public_profile entry or cannot be read as a list.
			logoutFB();
			validateTokenDel(false);
		}catch(Exception e){
			DebugUtil.LogWarning("validateTokenCallback exception:"+e.Message);
			logoutFB();
			validateTokenDel(false);
		}
	}
}
