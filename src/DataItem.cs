/// <summary>
/// Plain item row: type and sprite ids as uints plus a signed item count.
/// </summary>
public class DataItem
{
	public uint item_type_id;
	public uint item_sprite_id;
	public int item_num;
}
