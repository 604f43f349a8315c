/*
 * Keeps the remaining move count and mirrors it on a label shown with at least two digits, e.g. 5
 * as "05" and 123 as "123". setupMoveCount must run first because it finds the label. setNextMove
 * uses one move, never going below zero, and returns what is left.
 */
using UnityEngine;

public class MoveCountWindow
{
	private UILabel moveLabel;

	private int nMoveCount;

	public MoveCountWindow()
	{
		this.init();
	}

	private void init()
	{
		this.nMoveCount = 0;
	}

	public void setupMoveCount(Transform trnScoreMeter, int nMoveCount)
	{
		this.nMoveCount = nMoveCount;
		this.moveLabel = trnScoreMeter.Find("MoveLabel").GetComponent<UILabel>();
		this.setMoveCount(nMoveCount);
	}

	public void setMoveCount(int nMoveCount)
	{
		this.nMoveCount = nMoveCount;
		this.moveLabel.text = nMoveCount.ToString("00");
	}

	public void addMoveCount(int nMoveCount)
	{
		this.nMoveCount += nMoveCount;
		this.moveLabel.text = this.nMoveCount.ToString("00");
	}

	public int getMoveCount()
	{
		return this.nMoveCount;
	}

	/// <summary>
	/// At 0 the count stays 0 and 0 is returned.
	/// </summary>
	public int setNextMove()
	{
		if (this.nMoveCount > 0)
		{
			this.setMoveCount(this.nMoveCount - 1);
		}
		return this.nMoveCount;
	}
}
