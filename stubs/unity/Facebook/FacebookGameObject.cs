// Stand-in for the Facebook SDK for Unity (a sign-in service, not part of this project): the SDK's
// scene object that receives the platform's answers; here it runs the queued callbacks on the next
// frame, so no callback ever runs inside the FB call that asked for it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	internal class FacebookGameObject : MonoBehaviour
	{
		static FacebookGameObject instance;
		List<Action> pending = new List<Action>();

		internal static void later(Action action)
		{
			if (instance == null) {
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<FacebookGameObject>();
			}
			instance.pending.Add(action);
		}

		void Update()
		{
			// what these callbacks queue waits for the next frame
			int n = pending.Count;
			while (n-- > 0) {
				Action action = pending[0];
				pending.RemoveAt(0);
				action();
			}
		}
	}
}
