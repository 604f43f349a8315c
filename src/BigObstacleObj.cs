using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Large (2x2) kettle obstacle made of several board pieces, with hit points.
/// Hits are registered with setDamage during a move and applied by updateDamege.
/// </summary>
public class BigObstacleObj
{
	private const int SIDE = 2;

	/// <summary>
	/// Anchor cell (the first, upper-left piece).
	/// </summary>
	public Vector2 vec2Pieace;

	private int nSize;
	private int nHp;
	private int nDamage;
	private List<PeaceObj> listPiece = new List<PeaceObj>();

	public void setupBigObstacleObj( int nSize, int nHp, Vector2 pos )
	{
		this.nSize = nSize;
		this.nHp = nHp;
		this.vec2Pieace = pos;
		nDamage = 0;
		listPiece.Clear();
	}

	/// <summary>
	/// Adds the piece when there is room and its cell is in this obstacle's 2x2 area.
	/// </summary>
	public bool addPiece( PeaceObj piece )
	{
		if( listPiece.Count >= nSize ) return false;

		int dx = (int)( piece.vec2Peace.x - vec2Pieace.x );
		int dy = (int)( piece.vec2Peace.y - vec2Pieace.y );
		if( dx < 0 || dx >= SIDE || dy < 0 || dy >= SIDE ) return false;

		listPiece.Add( piece );
		return true;
	}

	public int getSetPieceNum()
	{
		return listPiece.Count;
	}

	public List<PeaceObj> getSetPiece()
	{
		return listPiece;
	}

	public void setDamage()
	{
		nDamage++;
	}

	public int getDamage()
	{
		return nDamage;
	}

	/// <summary>
	/// Takes the registered hits off the hit points; true when they reached 0.
	/// </summary>
	public bool updateDamege()
	{
		nHp -= nDamage;
		nDamage = 0;
		return nHp <= 0;
	}

	public void resetDamage()
	{
		nDamage = 0;
	}

	/// <summary>
	/// True when the hit points are used up.
	/// </summary>
	public bool checkDestroy()
	{
		return nHp <= 0;
	}
}
