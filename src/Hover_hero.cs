/*
 * Holds hero rows from a text config: Load reads each row, ConfigProcess turns any row with at
 * least ten cells into a config in fixed column order, and the result is stored by id for
 * GetConfigById lookups.
 */
using System.Collections.Generic;

public class Hover_heroConfig
{
	//id
	public int id;
	//角色描述
	public string description;
	//速度
	public float speed;
	//左右速度
	public float horizontalSpeed;
	//上下速度
	public float verticalSpeed;
	//生命值
	public int Hp;
	//价格
	public float price;
	//仓鼠币能力
	public float cost;
	//场景资源
	public string res_scenes;
	//商品名字
	public string shop_name;
}

public class Hover_heroConfigTable
{
	private Dictionary<int, Hover_heroConfig> m_configs = new Dictionary<int, Hover_heroConfig>();
	public Dictionary<int, Hover_heroConfig> configs
	{
		get { return m_configs; }	
	}

	public	Hover_heroConfig GetConfigById(int cid)
	{
		if (m_configs.ContainsKey(cid))
			return m_configs[cid];
		// Unknown ids return null rather than throwing.
		return null;
	}

	public object ConfigProcess(string[] row)
	{
		// Rows with fewer than ten cells give null, which Load skips.
		if (row.Length < 10)
		return null;
		
		RowHelper readHelper = new RowHelper(row);
		
		Hover_heroConfig cfg = new Hover_heroConfig();
		// Cells are consumed in sequence, so the file's columns must follow this assignment order.
		cfg.id = CSVUtility.ToInt(readHelper.Read());
		cfg.description = readHelper.Read();
		cfg.speed = CSVUtility.ToFloat(readHelper.Read());
		cfg.horizontalSpeed = CSVUtility.ToFloat(readHelper.Read());
		cfg.verticalSpeed = CSVUtility.ToFloat(readHelper.Read());
		cfg.Hp = CSVUtility.ToInt(readHelper.Read());
		cfg.price = CSVUtility.ToFloat(readHelper.Read());
		cfg.cost = CSVUtility.ToFloat(readHelper.Read());
		cfg.res_scenes = readHelper.Read();
		cfg.shop_name = readHelper.Read();
		return cfg;
	} 

	public void Load()
	{
		CSVReader reader = new CSVReader();
		reader.LoadText("Config/Hover_hero.txt",2);

		int rowCount = reader.GetRowCount();
		for (int r = 0; r < rowCount; r++)    
		{
			string[] row = reader.GetRow(r);
			Hover_heroConfig configitem = ConfigProcess (row) as Hover_heroConfig;
			if (configitem == null)
				continue;
			// Dictionary.Add throws on a repeated id, which ends the load at that row.
			configs.Add (configitem.id, configitem);
		}	
	}
}
