using UnityEngine;
using System.Collections;

/// <summary>
/// アセット開放クラス.
/// </summary>
public class ResourceUnloader : MonoBehaviour 
{
	// 状態遷移
	public enum State
	{
		E_IDLE,			// 待機中
		E_EXEC,			// 実行中
		E_COMPLETE,		// 完了
	};
	State	state;
		
	/// <summary>
	/// アセット開放.
	/// </summary>
	public void unloadAssets ()
	{
		// A second request is ignored while an unload is running; once it completes, a new request
		// starts another pass.
		if( state != State.E_EXEC ) {
			StartCoroutine( execUnload() );
		}
	}

	/// <summary>
	/// 指定した分だけアンロードする.
	/// </summary>
	public void execUnload( UnityEngine.Object obj )
	{
		Resources.UnloadAsset( obj );
	}

	/// <summary>
	/// アンロード処理.
	/// </summary>
	public IEnumerator execUnload ()
	{
		// State stays at E_EXEC until the AsyncOperation finishes, and E_COMPLETE remains set
		// until the next pass starts.
		state = State.E_EXEC;

		AsyncOperation ao = Resources.UnloadUnusedAssets();
		yield return ao;
		
		state = State.E_COMPLETE;
	}

	/// <summary>
	/// アンロード処理中かどうか.
	/// </summary>
	/// <returns>true アンロード処理中場合</returns>
	public bool isExecUnload()
	{
		return(  state == State.E_EXEC );
	}
	
	/// <summary>
	/// アンロード処理が完了してるかどうか.
	/// </summary>
	/// <returns>true アンロード処理が完了してる場合</returns>
	public bool isComplete()
	{
		return(  state == State.E_COMPLETE );
	}
}
