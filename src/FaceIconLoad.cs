/*
 * Downloads Facebook profile pictures with WWW inside a coroutine and shows them on a UITexture.
 * Each texture is cached by user id in a lock-guarded dictionary, so isIcon and getIcon can check
 * the cache before a Load is started. With bRedirect, a first request fetches JSON holding the
 * picture URL, and a second request fetches the image itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Face book のアイコンを取得する
/// </summary>
public class FaceIconLoad : Singleton<FaceIconLoad>, ISingleTon
{
	// メモリ上にあるフェイスブックアイコン
	private Dictionary< uint, DataFacebockIcon > iconList = new Dictionary< uint , DataFacebockIcon >();
	/// <summary>
	/// Guards every read and write of iconList.
	/// </summary>
	private readonly object lockObj = new object();

	public bool isIcon( uint nUserId )
	{
		bool bRtn = false;
		lock( lockObj )
		{
			bRtn = iconList.ContainsKey( nUserId );
		}
		return bRtn;
	}

	public Texture getIcon( uint nUserId )
	{
		Texture icon = null;
		lock( lockObj )
		{
			if( iconList.ContainsKey( nUserId ) )
			{
				icon = iconList[ nUserId ].faceIcon;
			}
		}
		return icon;
	}

	/// <summary>
	/// フェイスブックアイコンのロード URLはURLにする
	/// </summary>
	public IEnumerator Load( UITexture uiTex, string sUrl, uint nUserId, bool bCache = false, bool bRedirect = false )
	{
		Info info = null;
		WWW www = null;
		string sTexUrl = string.Empty;

		// ロードするURLを調整
		// e.g)http://graph.facebook.com/<user id>/picture ( /picture の後に ?redirect=false をつける。)
		if( bRedirect )
		{
			// redirect=false makes the endpoint answer with JSON describing the picture instead of
			// redirecting to the image; the url field is parsed into Info.
			www = new WWW( sUrl + "?redirect=false" );
			yield return www;

			if( www.error != null )
			{
				DebugUtil.LogError( "Error: get facebook user picture(json) www error\n" + www.error );
				www.Dispose();
				www = null;
				yield break;
			}

			info = JsonMapper.ToObject<Info>( www.text );
			if( info == null )
			{
				www.Dispose();
				www = null;
				DebugUtil.LogError( "Error: get facebook user picture" );
				yield break;
			}
			sTexUrl = info.data.url;
		}
		else
		{
			sTexUrl = sUrl;
		}

		// 次のリクエストの為に開放
		if( www != null )
		{
			www.Dispose();
			www = null;
		}

		if( string.IsNullOrEmpty( sTexUrl ) )
		{
			DebugUtil.LogError( "Error: facebook user picture url is null or empty" );
			yield break;
		}


		// ローディングはふらないよ
		www = new WWW( sTexUrl );
		yield return www;

		if( www.error != null )
		{
			DebugUtil.LogError( "Error: get facebook user picture(tex) www error\n" + www.error );
			yield break;
		}

		uiTex.mainTexture = www.texture;
		// User id 0 is not cached; the texture is only shown on uiTex.
		if( nUserId != 0 )
		{
			setIconList( nUserId , www.texture );
		}

		www.Dispose();
		www = null;
	}

	public void setIconList( uint nUserId , Texture tex )
	{
		lock( lockObj )
		{
			// The first texture stored for a user id stays; later calls for the same id are
			// ignored.
			if( !iconList.ContainsKey( nUserId ) )
			{			
				DataFacebockIcon fd = new DataFacebockIcon();
				fd.faceIcon = tex;
				fd.userId = nUserId;
				fd.bIsLoaded = true;

				iconList.Add( nUserId, fd );
			}
		}
	}

	/// <summary>
	/// Mirrors the JSON shape {"data": {"url": ...}} so that LitJson can map it by field name.
	/// </summary>
	public class Info
	{
		public Data data = new Data();

		public class Data
		{
			public bool is_silhouette;
			public string url = string.Empty;
			public int height = 50;
			public int width = 50;
		}
	}
}
