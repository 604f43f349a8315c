using UnityEngine;

/// <summary>
/// Flow panel of a piece: its cell and the sides it may flow to.
/// </summary>
public class FlowInfo
{
	public Vector2 vec2Pieace;
	public bool bLeft;
	public bool bRight;
}
