using UnityEngine;

public class Cubic : EasingBase {
	
	/// <summary>
	/// With p = t/d it returns b + c*p*p*p.
	/// </summary>
	protected override float easingIn (float t, float b, float c, float d)
	{
		t = t / d;
		return c*t*t*t + b;
	}
	
	protected override float easingOut (float t, float b, float c, float d)
	{
		t = t / d - 1;
		return c*(t*t*t + 1) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		if ((t = t/(d/2)) < 1) 
		{
			return c/2*t*t*t + b;
		}
		t = t - 2;
		return c/2*(t*t*t + 2) + b;
	}
	
	protected override float easingOutIn (float t, float b, float c, float d)
	{
		// The first half eases out from b to b + c/2, the second eases in to b + c.
		if (t < d/2) 
		{
			return easingOut(t*2, b, c/2, d);
		}
		return easingIn(t*2 - d, b + c/2, c/2, d);
	}
}
