/// <summary>
/// Lazily creates a single shared instance and, on the first GetInstance call, loads the hero table
/// and then the way table, so both are filled before it returns.
/// </summary>
public class ConfigMgr {
	private static ConfigMgr mInstance = null;

	public Hover_heroConfigTable Hover_hero = null;

	public Hover_wayConfigTable Hover_way = null;

	public static ConfigMgr GetInstance(){
		if (mInstance == null) { 
			mInstance = new ConfigMgr ();
			mInstance.Init ();
		} 
		return mInstance;
	}

	public void Init ()
	{
		Hover_hero = new Hover_heroConfigTable ();
		Hover_hero.Load ();

		Hover_way = new Hover_wayConfigTable ();
		Hover_way.Load ();
	}
}
