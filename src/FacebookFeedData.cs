/*
 * Plain container for the fields of one Facebook feed post; every string starts empty and the
 * property map starts null, so callers set only what they need.
 */
using System.Collections.Generic;
/**
 * FB Feed用データ
 */
public class FacebookFeedData
{
	public string		sToId			= string.Empty;		// FeedするファンのID
	public string		sLink			= string.Empty;		// リンクURL
	public string		sLinkName		= string.Empty;
	public string		sLinkCaption	= string.Empty;		// リンクキャプション
	public string		sLinkDescription= string.Empty;		// リンクの説明
	public string		sPicture		= string.Empty;		// 画像
	public string		sMedia			= string.Empty;		// 画像
	public string		sActionName		= string.Empty;		// アクションの名前
	public string		sActionLink		= string.Empty;		// アクションのリンク
	public string		sReference		= string.Empty;		// 参照ケース
	public Dictionary<string,string[]> dicProperties = null;		// プロパティ
}
