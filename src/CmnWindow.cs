/*
 * Abstract base whose subclasses set up a window GameObject for a given type and switch its
 * availability; nWindowType starts at 0.
 */
using UnityEngine;

public abstract class CmnWindow 
{
	public GameObject gmCmnWindow;

	public abstract void setupCmnWindow(GameObject gmCmnWindow, int nWindowType);
	public abstract void setUnvailable();
	public abstract void setValidate();

	public CmnWindow()
	{
		init ();
	}

	public int nWindowType {get;set;}
	
	void init()
	{
		nWindowType = 0;
	}

}
