using UnityEngine;

public class Back : EasingBase {

	/// <summary>
	/// How far the curve swings past its ends; 1.70158 gives a 10% overshoot.
	/// </summary>
	private const float OVERSHOOT = 1.70158f;
	
	protected override float easingIn (float t, float b, float c, float d)
	{
		// Backs off below b first, then runs to b + c.
		float s = OVERSHOOT;
		t = t / d;
		return c*t*t*((s + 1)*t - s) + b;
	}
	
	protected override float easingOut (float t, float b, float c, float d)
	{
		// Runs past b + c, then comes back to it.
		float s = OVERSHOOT;
		t = t / d - 1;
		return c*(t*t*((s + 1)*t + s) + 1) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		float s = OVERSHOOT * 1.525f;
		if ((t = t/(d/2)) < 1) 
		{
			return c/2*(t*t*((s + 1)*t - s)) + b;
		}
		t = t - 2;
		return c/2*(t*t*((s + 1)*t + s) + 2) + b;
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
