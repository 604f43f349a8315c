/*
 * Pairs a resource name with a weak reference, so ResourceManager can track loaded objects without
 * keeping them alive and can drop entries once isAlive() is false.
 */
using UnityEngine;

/// <summary>
/// Object登録情報.
/// </summary>
public class ObjectMemoryInfo
{
	protected System.WeakReference	refObject;
	protected string				sName;

	public ObjectMemoryInfo( string sName, System.WeakReference refObject )
	{
		this.sName		= sName;
		this.refObject	= refObject;
	}
	
	public string getName()
	{
		return(  sName );
	}
		
	public bool isAlive()
	{
		return( refObject.IsAlive );
	}

	public object getTarget()
	{
		return( refObject.Target );
	}
}
