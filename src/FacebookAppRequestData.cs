/*
 * Carries the parameters for one Facebook app request dialog and the delegate that receives its
 * IAppRequestResult; fields start empty or null, and nMaxRec starts at 10.
 */
using Facebook.Unity;

/**
 * AppRequest用データ
 */
public class FacebookAppRequestData
{
	public string			sMessage = string.Empty;	// メッセージ
	public string[]			sTo = null;					// 指定ユーザーID
	public string[]			sExIds = null;				// 除外ユーザーID
	public string			sFilters = string.Empty;	// フィルター指定
	public int?				nMaxRec = 10;				// 最大数指定
	public string			sData	= string.Empty;		// データセットに使用する値
	public string			sTitle	= string.Empty;		// AppRequestDailogのタイトル
	public FacebookDelegate<IAppRequestResult>	callback = null;	// コールバック
}
