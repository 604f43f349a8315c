/// <summary>
/// リストの1行分のデータの基底クラス
/// Rows get it through ListItemBase.setItemData; subclasses are LitJson targets, so it declares no
/// fields.
/// </summary>
public class ListItemData
{
}
