// The hero and way tables, loaded through ConfigMgr from Resources/Config.
using Xunit;

public class ConfigTests
{
	[Fact]
	public void Config_LoadsHeroAndWayTables()
	{
		// Keys are compared as an ordered sequence, so the table must hold the hero rows in id
		// order 1 to 5.
		ConfigMgr cfg = ConfigMgr.GetInstance();
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, cfg.Hover_hero.configs.Keys);
		Hover_heroConfig tank = cfg.Hover_hero.GetConfigById(3);
		Assert.Equal(3, tank.id);
		Assert.Equal("Tank", tank.description);
		Assert.Equal(1f, tank.speed);
		Assert.Equal(2f, tank.horizontalSpeed);
		Assert.Equal(2f, tank.verticalSpeed);
		Assert.Equal(5, tank.Hp);
		Assert.Equal(2f, tank.price);
		Assert.Equal(500f, tank.cost);
		Assert.Equal("Map_01", tank.res_scenes);
		Assert.Equal("hero_3", tank.shop_name);
		Assert.Equal(-1f, cfg.Hover_hero.configs[2].cost);
		// An id past the last row yields null rather than throwing; the way table below behaves
		// the same.
		Assert.Null(cfg.Hover_hero.GetConfigById(6));

		// The `|` list column, then the column after it.
		Assert.Equal(new[] { 2, 3 }, cfg.Hover_way.GetConfigById(1).nextID);
		Assert.Equal(new[] { 3 }, cfg.Hover_way.GetConfigById(2).nextID);
		Assert.Equal("Meadow", cfg.Hover_way.GetConfigById(1).description);
		Assert.Equal("Map_01", cfg.Hover_way.GetConfigById(1).res_scenes);
		Assert.Null(cfg.Hover_way.GetConfigById(4));
	}

	[Fact]
	public void Config_RejectsShortRowsAndKeepsFractions()
	{
		// Short rows are rejected; float columns keep fractions.
		Assert.Null(new Hover_heroConfigTable().ConfigProcess(new[] { "1", "a", "2" }));
		Assert.Null(new Hover_wayConfigTable().ConfigProcess(new[] { "1", "a", "2" }));
		// The ten columns follow the hero table's order: id, description, speed, horizontal and
		// vertical speed, Hp, price, cost, scene, shop name.
		Hover_heroConfig hero = (Hover_heroConfig)new Hover_heroConfigTable().ConfigProcess("7,X,2.5,1,1,3,0.99,-1,Map_02,hero_7".Split(','));
		Assert.Equal(2.5f, hero.speed);
		Assert.Equal(0.99f, hero.price);
		Assert.Equal("hero_7", hero.shop_name);
	}
}
