/*
 * Helpers for NGUI tweens and scene objects: start or stop the UITweeners under a GameObject, set
 * every child's local scale, and estimate loaded texture memory. The searches use
 * GetComponentsInChildren, which includes obj itself and only active objects.
 */
using System.Text.RegularExpressions;

using UnityEngine;

public class UnityUtil
{
	public static void startNGUITween( GameObject obj, int nGroup )
	{
		startNGUITween( obj, nGroup, null );
	}
	
	/// <summary>
	/// Tweeners whose tweenGroup equals nGroup restart from the beginning; all other tweeners under
	/// obj are disabled.
	/// </summary>
	public static void startNGUITween( GameObject obj, int nGroup, EventDelegate.Callback callback )
	{
		if (null == obj)
		{
			return;
		}
		
		UITweener[] tweeners = obj.GetComponentsInChildren< UITweener >();
		float _duration = 0;
		UITweener _tweener = null;

		for (int i = 0; i < tweeners.Length; i++)
		{
			if( nGroup == tweeners[i].tweenGroup )
			{
				tweeners[ i ].enabled = true;
				// Clearing onFinished first drops callbacks left from earlier starts, so they do
				// not fire again.
				tweeners[ i ].onFinished.Clear();
				tweeners[ i ].ResetToBeginning();
				tweeners[ i ].PlayForward();

				// The callback goes on the Once-style tweener with the longest duration, the first
				// one found on ties. Delays are not compared, and if the group has no Once tweener
				// the callback is never attached.
				if( UITweener.Style.Once == tweeners[ i ].style && _duration < tweeners[ i ].duration )
				{
					_duration = tweeners[ i ].duration;
					_tweener = tweeners[ i ];
				}
			}
			else
			{
				tweeners[ i ].enabled = false;
			}
		}

		if( null != _tweener && null != callback )
		{
			// ↓ EventDelegate で１つのみ登録すると、２回目以降で null になるバグ対応
			EventDelegate.Set( _tweener.onFinished , callback );
		}
	}


	public static void stopNGUITween( GameObject obj )
	{
		if (null == obj)
		{
			return;
		}
		
		UITweener[] tweeners = obj.GetComponentsInChildren< UITweener >();
		
		for (int i = 0; i < tweeners.Length; i++)
		{
			// PlayForward first sets a forward direction, so the reset puts each tween at its
			// start value rather than its end.
			tweeners[ i ].PlayForward();
			tweeners[ i ].ResetToBeginning();
			tweeners[ i ].enabled = false;
		}
	}
	

    public static void resetTransformScale(GameObject obj, Vector3 vec3)
    {
        if (null == obj)
        {
            return;
        }

        // Scales multiply down the hierarchy: setting (2,2,2) on a parent, child and grandchild
        // gives the grandchild a world scale of 8.
        Transform[] transforms = obj.GetComponentsInChildren< Transform >();
		
		for (int i = 0; i < transforms.Length; i++)
		{
			transforms[ i ].transform.localScale = vec3;
		}
    }

    public static long getTextureMemorySize()
    {
		Texture2D[] objs = (Texture2D[])Resources.FindObjectsOfTypeAll( typeof( Texture2D ) );
		float total = 0;
		float size = 0f;

		foreach( Texture2D obj in objs ) {
			// The regex finds "KN_" anywhere in the name, not only as a prefix.
			Match m = Regex.Match( obj.name, "KN_" );
			if( m.Success == true ){		// KN_ を含む場合のみサイズ取得処理

				switch( obj.format ){
				case TextureFormat.RGBA32: 
					// These formats are sized as width × height × bytes per pixel, so 1024×1024
					// RGBA32 is 4,194,304 bytes; other formats use the profiler's runtime size.
					size = obj.width * obj.height * 32 / 8;
					break;
				case TextureFormat.RGBA4444: 
					size = obj.width * obj.height * 16 / 8;
					break;
				default:
					size = Profiler.GetRuntimeMemorySize( obj );
					break;
				}

				total += size;
			}
		}
		// Bytes become whole megabytes by truncation, so 4,194,304 bytes gives 4 and any total
		// under 1 MB gives 0.
		return( ( long )( total/1024f/1024f ) );
	}
}
