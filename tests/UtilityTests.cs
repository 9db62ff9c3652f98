// The utilities through their public members.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void CommonUtilies_JoinsSplitsAndVectorText()
	{
		string a, b, c;
		// Join then split must give back both parts unchanged, even when the second part holds a
		// semicolon.
		CommonUtilies.SplitStrWithColon(CommonUtilies.AddStrWithColon("x", "y;z"), out a, out b);
		Assert.Equal(("x", "y;z"), (a, b));
		// The string-and-int pair comes back as the two strings joined with a semicolon, and the
		// number as text.
		CommonUtilies.SplitStrAndIntWithColon(CommonUtilies.AddStrAndIntWithColon("x", "y", 3), out a, out b);
		Assert.Equal(("x;y", "3"), (a, b));
		// The three-part join places the third part after the first with a colon, then the second
		// after a semicolon.
		Assert.Equal("x:z;y", CommonUtilies.AddStrThreeColon("x", "y", "z"));
		// Splits at the first colon only, keeping the rest, colons included, as the second part.
		CommonUtilies.SplitStrWithSemicolon("k:v:w", out a, out b);
		Assert.Equal(("k", "v:w"), (a, b));
		// The first and last colons split the text, so the middle part keeps its own colon.
		CommonUtilies.SplitStrThreeColon("a:b:c:d", out a, out b, out c);
		Assert.Equal(("a", "b:c", "d"), (a, b, c));
		// The number is read from the second underscore-separated part, so "item_12_x" gives 12; a
		// name with no underscore gives 0.
		Assert.Equal((12, 0), (CommonUtilies.FN_GetIdByName("item_12_x"), CommonUtilies.FN_GetIdByName("item")));
		// "ab中" counts 4: one each for the two ASCII letters and two for the CJK character.
		Assert.Equal(4, CommonUtilies.FN_GetStringCharNumber("ab中"));

		// Each component is written with at least one decimal, so -2 becomes -2.0, separated by
		// comma and space, without brackets.
		string text = CommonUtilies.Vector3ToStringNoBracket(new Vector3(1.5f, -2f, 30f));
		Assert.Equal("1.5, -2.0, 30.0", text);
		Vector3 v;
		CommonUtilies.GetVector3FromStr(text, out v);
		Assert.Equal(new Vector3(1.5f, -2f, 30f), v);
		// Text with only two components cannot be read back and throws.
		Assert.ThrowsAny<Exception>(() => CommonUtilies.GetVector3FromStr("1,2", out v));
	}

	[Fact]
	public void CommonUtilies_TimestampsAndDates()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Invariant culture makes the date strings independent of the machine; the caller's
		// culture is put back in finally.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			// Seconds by default and milliseconds when false; the two-second margin allows for the
			// clock ticking between the calls.
			Assert.InRange(CommonUtilies.GetTimeStamp() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
			Assert.InRange(CommonUtilies.GetTimeStamp(false) - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -2000, 2000);
			// 365 days plus half a day after the epoch is 1971-01-01, and the extra half day keeps
			// that date in any time zone within twelve hours of UTC.
			Assert.Equal("1971-01-01", CommonUtilies.NormalizeTimestamp0(365 * 86400 + 43200));
			Assert.Equal(1000, CommonUtilies.FN_GetConvertDateTimeInt(CommonUtilies.ConvertIntDateTime(1000)));
			int now = CommonUtilies.FN_GetConvertDateTimeInt(DateTime.Now);
			// A time 60 s in the past gives true and one 60 s ahead gives false.
			Assert.True(CommonUtilies.FN_GetConvertDateTimedifferent(now - 60));
			Assert.False(CommonUtilies.FN_GetConvertDateTimedifferent(now + 60));

			// Milliseconds since 1970 as text, shown in local time.
			DateTime local = DateTimeOffset.FromUnixTimeMilliseconds(979560000000).LocalDateTime;
			Assert.Equal(local.ToString("yyyy-MM-dd"), CommonUtilies.getTime("979560000000", 1));
			Assert.Equal(local.ToString(" MM-dd  HH:mm"), CommonUtilies.getTime("979560000000", 0));
			// Any mode other than 0 or 1 yields null.
			Assert.Null(CommonUtilies.getTime("979560000000", 2));
			// The same under a culture whose short date is year-month-day.
			string day = CommonUtilies.getTime("979560000000", 1), minute = CommonUtilies.getTime("979560000000", 0);
			CultureInfo dashed = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			dashed.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
			CultureInfo.CurrentCulture = dashed;
			Assert.Equal((day, minute), (CommonUtilies.getTime("979560000000", 1), CommonUtilies.getTime("979560000000", 0)));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void CommonUtilies_NetworkDeviceCircleFilesAndScenes()
	{
		TestWorld.Reset();
		NetworkReachability net = Application.internetReachability;
		Assert.Equal(net != NetworkReachability.NotReachable, CommonUtilies.IsReachableLocalNetwork());
		Assert.Equal(net == NetworkReachability.ReachableViaLocalAreaNetwork, CommonUtilies.IsWIFINet());
		string uuid = CommonUtilies.GetDeviceUUID();
		// The UUID is a non-empty tail of the device identifier, at most 50 characters long.
		Assert.True(uuid.Length > 0 && uuid.Length <= 50 && SystemInfo.deviceUniqueIdentifier.EndsWith(uuid));

		// (4,6) lies 3 and 4 from (1,2), exactly distance 5, and counts as inside; at 6.1 it is
		// past the radius.
		Assert.True(CommonUtilies.IsAtCircle(new Vector2(4, 6), new Vector2(1, 2), 5));
		Assert.False(CommonUtilies.IsAtCircle(new Vector2(4, 6.1f), new Vector2(1, 2), 5));

		File.WriteAllText(Path.Combine(TestWorld.DataPath, "t3.json"), "{\"a\":1}");
		// The path is taken relative to the data path, and a missing file gives an empty string
		// rather than an exception.
		Assert.Equal("{\"a\":1}", CommonUtilies.LoadJsonFromFile("/t3.json"));
		Assert.Equal("", CommonUtilies.LoadJsonFromFile("/none.json"));
		File.Delete(Path.Combine(TestWorld.DataPath, "t3.json"));

		CommonUtilies.LoadScene(CommonDefine.BattleSceneName);
		// An empty scene name is ignored, so the battle scene stays loaded.
		CommonUtilies.LoadScene("");
		Assert.Equal(CommonDefine.BattleSceneName, UnityEngine.SceneManagement.SceneManager.LoadedScene);
		CommonUtilies.LoadSceneAdditive(CommonDefine.LoginSceneName);
		Assert.Equal(CommonDefine.LoginSceneName, UnityEngine.SceneManagement.SceneManager.LoadedScene);
	}

	[Fact]
	public void CommonDefine_SuuidAndProbability()
	{
		// A fixed seed makes the ID and the probability counts below repeat from run to run.
		UnityEngine.Random.InitState(20);
		string id = CommonDefine.FN_GetSuuid();
		Assert.InRange(id.Length, 5, 7);
		Assert.InRange(int.Parse(id.Substring(0, 3)), 100, 999);
		Assert.True(id.Substring(3, id.Length - 4).All(char.IsDigit));
		Assert.InRange(id[id.Length - 1], '!', '~');

		// Over 1000 draws at 30, false comes out 260 to 360 times, so the argument is the percent
		// chance of false; 99 is always false and -1 always true over 200 draws.
		int no = Enumerable.Range(0, 1000).Count(i => !CommonDefine.FN_Probability(30));
		Assert.InRange(no, 260, 360);
		Assert.True(Enumerable.Range(0, 200).All(i => !CommonDefine.FN_Probability(99)));
		Assert.True(Enumerable.Range(0, 200).All(i => CommonDefine.FN_Probability(-1)));
	}

	[Fact]
	public void ResourceManager_CachesByNameNotFailures()
	{
		// The cache is keyed by the first argument alone: a second load under "t3-cfg" returns the
		// cached asset although its path differs.
		TextAsset names = ResourceManager.LoadResource<TextAsset>("t3-cfg", "Config/names");
		Assert.Same(names, ResourceManager.LoadResource<TextAsset>("t3-cfg", "Config/Hover_way"));
		Assert.Same(names, ResourceManager.IsExist("t3-cfg"));

		// A failed load is not cached, so the same key later loads a real asset.
		Assert.Null(ResourceManager.LoadResource<TextAsset>("t3-miss", "Config/none"));
		Assert.Null(ResourceManager.IsExist("t3-miss"));
		TextAsset way = (TextAsset)ResourceManager.LoadResource("t3-miss", "Config/Hover_way", typeof(TextAsset));
		Assert.NotNull(way);
		Assert.NotSame(names, way);

		Assert.Contains(way, ResourceManager.LoadAllResource<TextAsset>("Config"));
		// The async load by path returns the same object the names path gave under the cache key.
		Assert.Same(names, ResourceManager.LoadResourceAsync<TextAsset>("Config/names").asset);
	}

	[Fact]
	public void ObjectPool_RoundRobinAndGrows()
	{
		TestWorld.Reset();
		GameObject prefab = new GameObject("Seg");
		Engine.MarkAsset(prefab);
		GameObject host = new GameObject("Pool");
		// The host stays inactive while the prefab and size are set, so the pool builds its two
		// copies only once it is activated with them in place.
		host.SetActive(false);
		ObjectPool pool = host.AddComponent<ObjectPool>();
		pool.m_prefab = prefab;
		pool.reallocationSize = 2;
		host.SetActive(true);
		Assert.Equal(2, pool.m_pool.Length);

		GameObject first = pool.GetNext(), second = pool.GetNext();
		Assert.NotSame(first, second);
		// An inactive copy counts as free, so the next request hands it back.
		first.SetActive(false);
		Assert.Same(first, pool.GetNext());
		// All in use: two more copies, the next free one handed out.
		GameObject third = pool.GetNext();
		Assert.Equal(4, pool.m_pool.Length);
		// New copies are appended after the old ones and parented under the pool's object, so
		// index 2 is the first of them.
		Assert.Same(pool.m_pool[2], third);
		Assert.Same(host.transform, third.transform.parent);
		pool.ResetAll();
		Assert.All(pool.m_pool, go => Assert.False(go.activeSelf));
	}

	[Fact]
	public void Singleton_OneInstanceUntilDeposed()
	{
		StringBuilder[] seen = new StringBuilder[8];
		// Eight parallel first reads all get the same instance; Depose drops it, so the next read
		// creates a new one.
		Parallel.For(0, seen.Length, i => seen[i] = Singleton<StringBuilder>.instance);
		Assert.All(seen, s => Assert.Same(seen[0], s));
		Singleton<StringBuilder>.Depose();
		Assert.NotSame(seen[0], Singleton<StringBuilder>.instance);
	}

	[Fact]
	public void CsvUtility_RowHelperAndConversions()
	{
		RowHelper row = new RowHelper(new[] { "7", "a|b|c", "|x", "" });
		Assert.Equal("7", row.Read());
		// ReadCount and ReadValueByArray look at the next field without consuming it; here that is
		// "a|b|c", with three items and "b" at index 1.
		Assert.Equal((3, "b"), (row.ReadCount(), row.ReadValueByArray(1)));
		row.Read();
		Assert.Equal(0, row.ReadCount());
		row.Read();
		Assert.Equal(1, row.ReadCount());
		row.Read();
		// Reading past the fourth field throws.
		Assert.Throws<IndexOutOfRangeException>(() => row.Read());

		// Unparsable text and null both give 0, "-1" as unsigned gives 0, and only "True" parses
		// as true, not "yes".
		Assert.Equal((12, 0, 0), (CSVUtility.ToInt("12"), CSVUtility.ToInt("x"), CSVUtility.ToInt(null)));
		Assert.Equal((9000000000L, 0u, 1.5f), (CSVUtility.ToLong("9000000000"), CSVUtility.ToUInt("-1"), CSVUtility.ToFloat("1.5")));
		Assert.Equal((true, false), (CSVUtility.ToBool("True"), CSVUtility.ToBool("yes")));
	}
}
