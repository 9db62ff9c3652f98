// The saved profile, LocalData.json in persistentDataPath, through LocalDataManager.
using System.IO;
using Xunit;

public class ProfileTests
{
	// Saves the profile, forgets the manager and reads the file back as a new start does.
	static LocalData SaveAndLoad(LocalData data)
	{
		LocalDataManager.instance.LocalDataGet = data;
		LocalDataManager.instance.FN_AgainSaveData();
		Singleton<LocalDataManager>.Depose();
		return LocalDataManager.instance.FN_GetData();
	}

	[Fact]
	public void Profile_RoundTripsLocalDataJson()
	{
		TestWorld.Reset();
		LocalData kept = LocalDataManager.instance.FN_GetData();
		string file = Path.Combine(TestWorld.DataPath, "LocalData.json");
		string keptText = File.Exists(file) ? File.ReadAllText(file) : null;
		try
		{
			LocalData d = new LocalData { Coins = 250, CurId = 3, MaxMileage = 12.34f, CurOperation = Operation.TapMode, CurMusicSwitch = false, Suuid = "侠客 7", AdsState = false, AdsTimer = 4 };
			d.ownedList.AddRange(new[] { 1, 3 });
			d.ShopIdList.Add(5);
			LocalData back = SaveAndLoad(d);
			Assert.Equal((250, 3, 12.34f, Operation.TapMode, false, "侠客 7", false, 4), (back.Coins, back.CurId, back.MaxMileage, back.CurOperation, back.CurMusicSwitch, back.Suuid, back.AdsState, back.AdsTimer));
			Assert.Equal(new[] { 1, 3 }, back.ownedList);
			Assert.Equal(new[] { 5 }, back.ShopIdList);

			// Empty lists are written as [] and read back empty.
			back.ownedList.Clear();
			back.ShopIdList.Clear();
			back.CurMusicSwitch = true;
			back = SaveAndLoad(back);
			string text = File.ReadAllText(file);
			Assert.Contains("\"ownedCarList\":[]", text);
			Assert.Contains("\"ShopCarIdList\":[]", text);
			Assert.Empty(back.ownedList);
			Assert.Empty(back.ShopIdList);
			Assert.True(back.CurMusicSwitch);

			// No file: a new profile that owns the first car.
			File.Delete(file);
			Singleton<LocalDataManager>.Depose();
			back = LocalDataManager.instance.FN_GetData();
			Assert.Equal(("游客", CommonDefine.initId, true), (back.Suuid, back.CurId, back.CurMusicSwitch));
			Assert.Equal(new[] { CommonDefine.initId }, back.ownedList);
		}
		finally
		{
			Singleton<LocalDataManager>.Depose();
			if (keptText == null)
				File.Delete(file);
			else
				File.WriteAllText(file, keptText);
			LocalDataManager.instance.LocalDataGet = kept;
		}
	}
}
