using UnityEngine;

public class Quad : EasingBase {
	
	/// <summary>
	/// t is elapsed time, b the start, c the change and d the duration; with p = t/d it returns b +
	/// c*p*p, so t=1, d=2, c=4 gives b + 1.
	/// </summary>
	protected override float easingIn (float t, float b, float c, float d)
	{
		float d2 = c;
		float t2 = t / d;
		t = t2;
		
		return d2*t2*t + b;
	}
	
	protected override float easingOut (float t, float b, float c, float d)
	{
		float d2 = -c;
		float t2 = t/d;
		t = t2;
		
		return d2*t2*(t-2) + b;
	}
	
	protected override float easingInOut (float t, float b, float c, float d)
	{
		if ((t = t/(d/2)) < 1) 
		{
			return c/2*t*t + b;
		}
		float d2 = -c/2;
		float t2 = t - 1;
		t = t2;
		return d2 * (t2*(t-2) - 1) + b;
	}
	
	protected override float easingOutIn (float t, float b, float c, float d)
	{
		if (t < d/2) 
		{
			float d2 = -(c/2);
			float t2 = t*2/d;
			t = t2;
			return d2*t2*(t-2) + b;
		}
		float d3 = c/2;
		float t3 = (t*2 - d)/d;
		t = t3;
		return d3 * t3 * t + (b + c/2);
	}
}
