/*
 * Quadratic easing over elapsed t, start b, change c and duration d; t is divided by d before
 * squaring, so t = d yields b + c.
 */
using UnityEngine;

public class Quad : EasingBase {
	
	protected override float easingIn (float t, float b, float c, float d)
	{
		t = t / d;
		return c*t*t + b;
	}
	
	protected override float easingOut (float t, float b, float c, float d)
	{
		t = t / d;
		return -c*t*(t-2) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		// The halves meet at b + c/2: with b=0, c=1, d=1 and t=0.5 the scaled t is 1, so the
		// second branch runs with t=0 and returns 0.5.
		if ((t = t/(d/2)) < 1) 
		{
			return c/2*t*t + b;
		}
		t = t - 1;
		return -c/2 * (t*(t-2) - 1) + b;
	}
	
	protected override float easingOutIn (float t, float b, float c, float d)
	{
		if (t < d/2) 
		{
			t = t*2/d;
			return -(c/2)*t*(t-2) + b;
		}
		t = (t*2 - d)/d;
		return c/2 * t * t + (b + c/2);
	}
}
