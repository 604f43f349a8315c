using System;
using System.Collections.Generic;

/// <summary>
/// The player's state on the client (SystemInstance.UserInfo), filled from the server replies.
/// </summary>
public class DataUserInfo
{
	public int life;
	/// <summary>
	/// Stamina cap; no reply carries it.
	/// </summary>
	public int max_life = 5;
	/// <summary>
	/// Seconds until the next life (0 when full).
	/// </summary>
	public int rest_times;
	/// <summary>
	/// Seconds per life (server recovery_cycle); 0 stops the refill.
	/// </summary>
	public int nRecoveryCycle;
	public int userLevel;
	public int clearF;
	public string sessionId;
	public uint storedFreeRcValue;
	public uint storedPaidRcValue;
	/// <summary>
	/// One entry per ItemConstants.Item, indexed by the client item type.
	/// </summary>
	public List<ItemDataInfo> stage_item = new List<ItemDataInfo>();

	public DataUserInfo()
	{
		for( int i = 0; i < (int)ItemConstants.Item.MAX; i++ )
		{
			ItemDataInfo item = new ItemDataInfo();
			item.nClientItemType = i;
			stage_item.Add( item );
		}
	}

	/// <summary>
	/// New session id for this run of the title (sent as session_id).
	/// </summary>
	public void makeSessionId()
	{
		sessionId = Guid.NewGuid().ToString( "N" );
	}
}
