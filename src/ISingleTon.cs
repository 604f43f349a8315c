/// <summary>
/// Lifecycle contract: implementers provide init, update and destruct entry points.
/// </summary>
public interface ISingleTon
{
	void init();
	void update();
	void destruct();
}
