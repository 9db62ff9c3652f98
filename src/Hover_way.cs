/*
 * Holds way rows: Load parses each row of the way config into an id, a description, a list of next
 * ids and a scene name, and stores the result by id.
 */
using System.Collections.Generic;

public class Hover_wayConfig
{
	//id
	public int id;
	//描述
	public string description;
	//下一关列表
	public int[] nextID;
	//场景
	public string res_scenes;
}

public class Hover_wayConfigTable
{
	private Dictionary<int, Hover_wayConfig> m_configs = new Dictionary<int, Hover_wayConfig>();
	public Dictionary<int, Hover_wayConfig> configs
	{
		get { return m_configs; }	
	}

	public	Hover_wayConfig GetConfigById(int cid)
	{
		if (m_configs.ContainsKey(cid))
			return m_configs[cid];
		return null;
	}

	public object ConfigProcess(string[] row)
	{
		// Rows with fewer than four cells give null and are skipped by Load.
		if (row.Length < 4)
		return null;
		
		RowHelper readHelper = new RowHelper(row);
		
		Hover_wayConfig cfg = new Hover_wayConfig();
		cfg.id = CSVUtility.ToInt(readHelper.Read());
		cfg.description = readHelper.Read();
		// The array length comes from readHelper.ReadCount(), and each element is parsed from
		// ReadValueByArray at that index.
		cfg.nextID = new int[readHelper.ReadCount()];
		for(int i0 = 0; i0 < readHelper.ReadCount(); i0++)
		cfg.nextID[i0] = CSVUtility.ToInt(readHelper.ReadValueByArray(i0));
		// The value read here is discarded, and res_scenes comes from the read after it.
		readHelper.Read();
		cfg.res_scenes = readHelper.Read();
		return cfg;
	} 

	public void Load()
	{
		CSVReader reader = new CSVReader();
		reader.LoadText("Config/Hover_way.txt",2);

		int rowCount = reader.GetRowCount();
		for (int r = 0; r < rowCount; r++)    
		{
			string[] row = reader.GetRow(r);
			Hover_wayConfig configitem = ConfigProcess (row) as Hover_wayConfig;
			if (configitem == null)
				continue;
			configs.Add (configitem.id, configitem);
		}	
	}
}
