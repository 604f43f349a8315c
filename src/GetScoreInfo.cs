using UnityEngine;

/// <summary>
/// Score popup over one board cell ("+N" rising from the cell); scores for the same cell in one
/// move are added into one popup.
/// </summary>
public class GetScoreInfo
{
	/// <summary>
	/// Board cell (x, y) of the popup.
	/// </summary>
	public Vector2 vec2Pieace;

	private GameObject gmParent;
	private int nScore;
	private int nOrder;
	private Vector2 vec2Revise = Vector2.zero;

	/// <summary>
	/// parent: the board's move panel; order: index of the popup in this move (later ones are
	/// drawn above earlier ones).
	/// </summary>
	public void setupGetScore( GameObject parent, Vector2 cell, int nScore, int order )
	{
		this.gmParent = parent;
		this.vec2Pieace = cell;
		this.nScore = nScore;
		this.nOrder = order;
	}

	public void updateScore( int nScore )
	{
		this.nScore += nScore;
	}

	/// <summary>
	/// Offset in panel units from the cell centre.
	/// </summary>
	public void setRevise( Vector2 offset )
	{
		vec2Revise = offset;
	}

	/// <summary>
	/// Shows the popup: from the cell centre (same place as PeaceObj.setPosition) 20 units up.
	/// </summary>
	public void viewScore()
	{
		Vector3 from = new Vector3( PuzzleData.PIESE_SIZE / 2f + PuzzleData.BLANK_WIDTH_LEFT + PuzzleData.PIESE_SIZE * vec2Pieace.x + vec2Revise.x,
		                            PuzzleData.PIECE_ALL_HEIGH - PuzzleData.PIESE_SIZE / 2f + PuzzleData.BLANK_HEIGH_ANDER - PuzzleData.PIESE_SIZE * vec2Pieace.y + vec2Revise.y, 0f );
		Vector3 to = new Vector3( from.x, from.y + 20.0f, from.z );
		Singleton<GUIManager>.getInstance().createLabelPopUp( "GetScore", "+" + nScore, gmParent.transform, from, to, 0.4f, 5000 + nOrder );
	}
}
