/*
 * Runs form-posting WWW requests as coroutines, waiting for each up to a time limit and then
 * sending the outcome to one of three virtual hooks. A subclass overrides onSuccess, onFault and
 * onTimeOut to handle the response, and every request is disposed afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseConnect : MonoBehaviour
{
	private const float TIME_OUT_LIMIT = 30.0f;

	public BaseConnect() {
		init();
	}

	public virtual void init() {}

	public IEnumerator connect( string url, WWWForm form) {
		DebugUtil.Log("===Connect-Start===");
		WWW www = new WWW( url, form ); 
		// Errors are checked first, so a request that failed within the limit goes to onFault even
		// though isDone is also true.
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, TIME_OUT_LIMIT));
		
		if(!string.IsNullOrEmpty( www.error ) ){
			onFault( www );
		}else if(www.isDone){
			string sJsonText = www.text;
			onSuccess( sJsonText );
		} else {
			onTimeOut();
		}
		www.Dispose();
	}

	public IEnumerator connectForceTimeout( string url, WWWForm form) {
		DebugUtil.Log("===Connect-Start===");
		WWW www = new WWW( url, form ); 
		// With a 0.1 second limit, most requests are still running when checked and end in
		// onTimeOut.
		yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 0.1f));
		
		if(!string.IsNullOrEmpty( www.error ) ){
			onFault( www );
		}else if(www.isDone){
			string sJsonText = www.text;
			onSuccess( sJsonText );
		} else {
			onTimeOut();
		}
		www.Dispose();
	}

	public virtual void onSuccess( string sJsonText ){}
	public virtual void onFault( WWW www ){}
	public virtual void onTimeOut(){}

	private IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout) {
		float requestTime = Time.time;
		while(!www.isDone){
			// Time.time is scaled game time, so a lower timeScale stretches the real wait.
			if (Time.time - requestTime < timeout) {
				yield return null;
			} else {
				break;
			}
		}
		yield return null;
	}

	public virtual void createRequest( int eReq, WWWForm from ){}
}
