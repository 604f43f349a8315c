/*
 * Sine-based easing over elapsed t, start b, change c and duration d, using a quarter cosine or
 * sine wave for in and out, and a half cosine for in-out.
 */
using UnityEngine;

public class Sign : EasingBase {
	
	protected override float easingIn (float t, float b, float c, float d)
	{
		return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + b;
	}
	
	protected override float easingOut (float t, float b, float c, float d)
	{
		return c * Mathf.Sin(t/d * (Mathf.PI/2)) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		return -c/2 * (Mathf.Cos(Mathf.PI*t/d) - 1) + b;
	}
	
	protected override float easingOutIn (float t, float b, float c, float d)
	{
		// The first half rises along a sine to b + c/2 and the second half rises along a cosine
		// from b + c/2 to b + c, so both halves meet at t = d/2.
		if (t < d/2) 
		{
			return c / 2 * Mathf.Sin(t * 2 / d * (Mathf.PI/ 2)) + b;
		}
		return -(c / 2) * Mathf.Cos((t * 2 - d) / d * (Mathf.PI/2)) + c / 2 + (b + c / 2);
	}

}
