using UnityEngine;

public class Bounce : EasingBase {
	
	protected override float easingIn (float t, float b, float c, float d)
	{
		// The out curve played backwards: the bounces come first and the big move last.
		return c - easingOut(d - t, 0, c, d) + b;
	}
	
	/// <summary>
	/// Reaches b + c at 1/2.75 of the time, then bounces back from it in ever smaller hops
	/// (to 3/4, 15/16 and 63/64 of c) before settling at b + c.
	/// </summary>
	protected override float easingOut (float t, float b, float c, float d)
	{
		t = t / d;
		if (t < (1/2.75f)) 
		{
			return c*(7.5625f*t*t) + b;
		}
		if (t < (2/2.75f)) 
		{
			t = t - (1.5f/2.75f);
			return c*(7.5625f*t*t + 0.75f) + b;
		}
		if (t < (2.5f/2.75f)) 
		{
			t = t - (2.25f/2.75f);
			return c*(7.5625f*t*t + 0.9375f) + b;
		}
		t = t - (2.625f/2.75f);
		return c*(7.5625f*t*t + 0.984375f) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		if (t < d/2) 
		{
			return easingIn(t*2, 0, c, d) * 0.5f + b;
		}
		return easingOut(t*2 - d, 0, c, d) * 0.5f + c*0.5f + b;
	}
	
	protected override float easingOutIn (float t, float b, float c, float d)
	{
		if (t < d/2) 
		{
			return easingOut(t*2, b, c/2, d);
		}
		return easingIn(t*2 - d, b + c/2, c/2, d);
	}
}
