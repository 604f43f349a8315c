/// <summary>
/// ウィンドウ用フィルター
/// Registered by SystemInstance for the per-frame update and destruct; the dark backdrop of an
/// open window belongs to the window frame (KN_00PrfWindowBase), so there is nothing to do here.
/// </summary>
public class WindowFilter : Singleton<WindowFilter>, ISingleTon
{
	public WindowFilter()
	{
	}
}
