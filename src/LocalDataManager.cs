/*
 * Loads and saves the player's persistent data as LocalData.json under the StreamingAssets path
 * using LitJson. FN_GetData loads lazily. When the file is missing, FN_JsonTranslationData builds
 * default data from CommonDefine's initial values. FN_AgainSaveData writes the in-memory LocalData
 * back to disk. LocalDataSet is the shared JsonData that loading fills and saving rebuilds from
 * the LocalData fields before writing. Only the fields listed in FN_LocalJsonNode are stored.
 */
using LitJson;
using System.IO;
using UnityEngine;

public class LocalDataManager : Singleton<LocalDataManager>
{
    public int ContinueAdsBtnTime;
    private LocalData localDataGet;
    public LocalData LocalDataGet
    {
        get
        {
           return localDataGet;
        }
        set
        {
            localDataGet = value;
        }
    }

    /// <summary>
    /// Holds the last parsed file contents, or the node tree about to be written.
    /// </summary>
    private JsonData LocalDataSet = new JsonData();
    string Path = CommonUtilies.GetStreamingAssetsPath() + "/LocalData.json";

    /// <summary>
    /// Returns null when the file does not exist, which FN_JsonTranslationData treats as "use
    /// defaults". Otherwise it also replaces LocalDataSet with the parsed tree.
    /// </summary>
    JsonData FN_InitLocalJsonData()
    {
        if (!File.Exists(Path))
        {
            return null;
        }
        string json = CommonUtilies.LoadJsonFromFile("/LocalData.json");
        return LocalDataSet = JsonMapper.ToObject(json);
    }

    void FN_Init()
    {
        localDataGet= FN_JsonTranslationData(FN_InitLocalJsonData());
    }

    void FN_TranslationSeverData(LocalData data, int type)
    {
        FN_LocalJsonNode(data);
    }

    /// <summary>
    /// Lists are stored as arrays of one-key objects keyed by their index. For example, ownedList
    /// [1, 7] becomes [{"0":1},{"1":7}]. FN_JsonTranslationData reads element i back through key
    /// i.ToString(), so both sides must keep this format.
    /// </summary>
    JsonData FN_LocalJsonNode(LocalData Data)
    {
        LocalDataSet["Coins"] = Data.Coins;
        LocalDataSet["CurCarId"] = Data.CurId;
        LocalDataSet["MaxMileage"] = Data.MaxMileage;
        LocalDataSet["CurOperation"] = Data.CurOperation;
        LocalDataSet["CurMusicSwitch"] = Data.CurMusicSwitch;
        LocalDataSet["Suuid"] = Data.Suuid;
        LocalDataSet["AdsState"] = Data.AdsState;
        LocalDataSet["AdsTimer"] = Data.AdsTimer;
        JsonData js = new JsonData();
        js.SetJsonType(JsonType.Array);
        for (int i = 0; i < Data.ownedList.Count; i++)
        {
            JsonData obj = new JsonData();
            obj[i.ToString()] = Data.ownedList[i];
            js.Add(obj);
        }
        LocalDataSet["ownedCarList"] = js;


        JsonData jsons = new JsonData();
        jsons.SetJsonType(JsonType.Array);
        for (int j = 0; j < Data.ShopIdList.Count; j++)
        {
            JsonData obj2 = new JsonData();
            obj2[j.ToString()] = Data.ShopIdList[j];
            jsons.Add(obj2);
        }
        LocalDataSet["ShopCarIdList"] = jsons;

        return LocalDataSet;
    }
    /// <summary>
    /// Deletes any existing file, ensures the directory exists, then writes LocalDataSet serialised
    /// as JSON.
    /// </summary>
    void FN_SaveSeverData()
    {
        if (File.Exists(Path)) //判断路径是否存在文件，存在则删除
            File.Delete(Path);

        string directory = Path.Substring(0, Path.LastIndexOf("/"));  //找到文件所在路径
        if (!Directory.Exists(Path)) //判断路径是否存在文件夹，不存在则建立文件夹
            Directory.CreateDirectory(directory);

        string Json = LocalDataSet.ToJson();
        File.WriteAllText(Path, Json);
    }

    /// <summary>
    /// Every scalar key is read unconditionally, so the file must contain all of them. The default
    /// branch uses "游客" as the Suuid and adds initId to ownedList through the LocalData
    /// constructor.
    /// </summary>
    LocalData FN_JsonTranslationData(JsonData json)
    {
        if (json == null)
        {
            return new LocalData(CommonDefine.initId, (int)CommonDefine.initOperation, CommonDefine.CurMusicSwitch, "游客", CommonDefine.initCoins,CommonDefine.AdsState,CommonDefine.initAdsTimer);
        }
        LocalData _LocalData = new LocalData();
        _LocalData.Coins = json["Coins"].ValueAsInt();
        _LocalData.CurId = json["CurCarId"].ValueAsInt();
        _LocalData.MaxMileage = (float)json["MaxMileage"].ValueAsDouble();
        _LocalData.CurOperation = json["CurOperation"].ValueAsInt();
        _LocalData.CurMusicSwitch = json["CurMusicSwitch"].ValueAsBoolean();
        _LocalData.Suuid = json["Suuid"].ValueAsString();
        _LocalData.AdsState=json["AdsState"].ValueAsBoolean();
        _LocalData.AdsTimer= json["AdsTimer"].ValueAsInt();
        if (json["ownedCarList"].ValueAsArray() != null)
        {
            for (int i = 0; i < json["ownedCarList"].ValueAsArray().Count; i++)
            {
                _LocalData.ownedList.Add(json["ownedCarList"][i][i.ToString()].ValueAsInt());
            }
        }
        if (json["ShopCarIdList"].ValueAsArray() != null)
        {
            for (int i = 0; i < json["ShopCarIdList"].ValueAsArray().Count; i++)
            {
                _LocalData.ShopIdList.Add(json["ShopCarIdList"].ValueAsArray()[i][i.ToString()].ValueAsInt());
            }
        }
       return _LocalData;
    }

    /// <summary>
    /// Loads on first use only. Later calls return the same cached object, so callers share and
    /// modify one instance.
    /// </summary>
    public LocalData FN_GetData()
    {
        if (localDataGet == null)
        {
            FN_Init();
        }
        return LocalDataGet;
    }

    /// <summary>
    /// Reloads the file into LocalDataSet and then clears it. Keys are therefore rebuilt only from
    /// the current LocalData and no stale keys remain. If no data has been loaded yet, the save
    /// still writes whatever LocalDataSet holds.
    /// </summary>
    public void FN_AgainSaveData()
    {
        if (FN_InitLocalJsonData() != null)
        {
            LocalDataSet.Clear();
        }
        if (localDataGet != null)
        {
            FN_TranslationSeverData(localDataGet, 1);
        }
        FN_SaveSeverData();
    }
}


/// <summary>
/// Persisted save state, plus run-time values that FN_LocalJsonNode does not write: CurKill,
/// CurMileage, CanResurgence and eventindex. These start at their defaults on every load.
/// </summary>
public class LocalData
{
    public string Suuid;

    public int CurId;
    int coins;
    public float MaxMileage;
    public int CurOperation;
    public bool CurMusicSwitch;
    public bool AdsState;
    public int AdsTimer;
    float curMileage;
    int curKill;
    public bool CanResurgence;
    public int Coins
    {
        get
        {
            return coins;
        }
        set
        {
            coins = value;
        }
    }

    public int CurKill
    {
        get
        {
            return curKill;
        }
        set
        {
            curKill = value;
        }
    }

    public float CurMileage
    {
        get
        {
            return curMileage;
        }
        set
        {
            curMileage = value;
        }
    }
    public int eventindex = 1;
    public System.Collections.Generic.List<int> ownedList = new System.Collections.Generic.List<int>();

    public System.Collections.Generic.List<int> ShopIdList = new System.Collections.Generic.List<int>();
    /// <summary>
    /// Used for a fresh save. The starting car id is added to ownedList so the player owns it from
    /// the start. The parameterless constructor leaves both lists empty for loading.
    /// </summary>
    public LocalData(int initCarid, int initOperation, bool initMusicSwitch, string suuid,int Coins,bool adsstate,int adstimer)
    {
        CurId = initCarid;
        CurOperation = initOperation;
        Suuid = suuid;
        CurMusicSwitch = initMusicSwitch;
        coins = Coins;
        AdsState = adsstate;
        AdsTimer = adstimer;
        ownedList.Add(CurId);
    }
    public LocalData()
    {

    }
}
