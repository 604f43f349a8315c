/*
 * Keeps a lazily created ScriptableObject singleton that holds an event id, plus a static Data
 * record of page URLs that callers install through setData. Until a non-null Data is installed,
 * every URL property returns an empty string. Each stored URL is treated as a format string whose
 * {0} slot gets "jp/" when the configured language equals CommonDefine.LANG_JPN, and an empty
 * string otherwise.
 */
using UnityEngine;

public class KannaSetting : ScriptableObject
{
	[SerializeField]
	public int nEventId = 0;

	private static KannaSetting instance;
	public static KannaSetting Instance
	{
		get
		{
			// The instance is created in memory on first access rather than loaded from an asset,
			// so nEventId stays 0 unless something assigns it.
			if( instance == null ) {
				instance = ScriptableObject.CreateInstance<KannaSetting>();
			}
			return instance;
		}
	}

	//event id property
	public static int EventId { get { return KannaSetting.Instance.nEventId; } }

    private static Data settingData = null;
    public static string HelpPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.helpPageUrl); } }
    public static string FAQPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.faqPageUrl); } }
    public static string PaymentPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.paymentPageUrl); } }
    public static string SCTPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.SCTPageUrl); } }
    public static string TastyTrekPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.tastyTrekPageUrl); } }
    public static string PolicyPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.policyPageUrl); } }
    public static string RedirectPageAndUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.redirectPageAndUrl); } }
    public static string RedirectPageIosUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.redirectPageIosUrl); } }
    public static string TermsPageUrl { get { return settingData == null ? string.Empty : getLocalizedUrl(settingData.termsPageUrl); } }

    public static void setData(Data data)
    {
        // A null argument is ignored, so any Data installed earlier stays in place; a later
        // non-null call replaces it.
        if (data == null)
            return;
        settingData = data;
    }

    private static string getLocalizedUrl(string originUrl)
    {
        // Configure is looked up on every property read, so a language change shows up on the next
        // read without calling setData again.
        Configure config = AccessInstance<Configure>.getComponent();
        string formatTxt = string.Empty;
        // For example, a stored "base/{0}help" becomes "base/jp/help" in Japanese and "base/help"
        // otherwise.
        if (config.sLanguage == CommonDefine.LANG_JPN)
            formatTxt = formatText(originUrl, new object[] { "jp/" });
        else
            formatTxt = formatText(originUrl, new object[] { string.Empty });

        return formatTxt;
    }

    private static string formatText(string originTxt, params object[] args)
    {
        string newText = string.Empty;
        // getLocalizedUrl always passes an array, so this early return is not reached from that
        // path.
        if (args == null)
            return originTxt;

        try
        {
            // A URL with no placeholder comes back unchanged; braces that do not form a valid
            // item, or an index above {0}, throw and are logged below.
            newText = string.Format(originTxt, args);
        }
        catch (System.Exception e)
        {
            DebugUtil.LogError(e.Message);
            DebugUtil.LogError("Format Error! text is {0}", originTxt);
            return string.Empty;
        }

        return newText;
    }

    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// Each field defaults to empty, so an unset URL formats to an empty string.
        /// </summary>
        public string helpPageUrl = string.Empty;
        public string faqPageUrl = string.Empty;
        public string SCTPageUrl = string.Empty;
        public string paymentPageUrl = string.Empty;
        public string tastyTrekPageUrl = string.Empty;
        public string termsPageUrl = string.Empty;
        public string policyPageUrl = string.Empty;
        public string redirectPageAndUrl = string.Empty;
        public string redirectPageIosUrl = string.Empty;
    }
}
