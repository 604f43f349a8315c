/*
 * Relays an animation event to one registered callback. A clip's event calls onStartFlash, which
 * invokes the delegate set through OnStart, or does nothing while none is set.
 */
using UnityEngine;

/*-----------------------------------------
 * ----------------------------------------
 * Kind   : AnimEventFlash
 * ----------------------------------------
 *---------------------------------------*/
[AddComponentMenu("Zalretix/Event/AnimEventFlash")]
public class AnimEventFlash : MonoBehaviour
{
	/*-----------------------------------------
	* デリゲート
	*----------------------------------------*/
	public delegate void OnFlashStartDelegate();

	/* デリゲート */
	private OnFlashStartDelegate delstart = null;

	public OnFlashStartDelegate OnStart
	{
		set { delstart = value; }
		get { return delstart; }
	}

	public void onStartFlash()
	{
		if(delstart != null)
		{
			delstart();
		}
	}
}
