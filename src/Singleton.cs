/// <summary>
/// Base of the game's managers.
/// getInstance() creates the one instance with new T(), stores it, then calls init() once
/// (init may reach other singletons, and this one, before it returns).
/// </summary>
public class Singleton<T> : ISingleTon where T : class, new()
{
	private static T instance;

	public static T getInstance()
	{
		if (instance == null) {
			instance = new T();
			// plain ISingleTon classes held here (WindowFilter) get their init() too
			ISingleTon s = instance as ISingleTon;
			if (s != null) {
				s.init();
			}
		}
		return instance;
	}

	public virtual void init()
	{
	}

	public virtual void update()
	{
	}

	public virtual void destruct()
	{
	}
}
