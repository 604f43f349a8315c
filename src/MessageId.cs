/// <summary>
/// Message ids used by name in the purchase windows: UI texts (MessageData.UI_MESSAGE) and dialogs
/// (MessageData.DIALOG_MESSAGE, for MessageWindow.Param). The other windows write the numbers.
/// </summary>
public static class MessageId
{
	// UI_MESSAGE
	public const int FAQ_WINDOW_EXPLAIN		= 30;
	public const int BD_WINDOW_HEADER2		= 31;	// breakdown window header
	public const int BD_WINDOW_CAUTION2		= 32;	// breakdown window caution
	public const int DONE_BUY_STAGE_ITEM	= 33;	// "{0} bought" (format)

	// DIALOG_MESSAGE
	public const int BUY_RC_CONFIRM_FAILE	= 50;	// purchase could not be confirmed
	public const int GET_INVENTORY_FAILE	= 51;	// store inventory could not be read
}
