/*
 * Static helpers shared across the game: network-type checks, scene loading, string packing and
 * unpacking with ';', ':' and ',' separators, device information, Unix-epoch time conversions and
 * a display-width count for text. The methods are independent and keep no state between calls
 * beyond reading the static fields declared here. Some Split methods undo particular Add methods;
 * for example, SplitStrAndIntWithColon recovers the number from AddStrAndIntWithColon's output.
 * Separators and field order differ per method, so a string must be parsed by the method that
 * matches how it was built. File loading resolves paths through GetStreamingAssetsPath, which
 * picks a different folder in the editor than in players.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.SceneManagement;

public class CommonUtilies
{
    //网络判断
    /// <summary>
    /// 本地网络是否可达
    /// </summary>
    /// <returns></returns>
    public static bool IsReachableLocalNetwork()
    {
        // True for any reachability other than NotReachable, so Wi-Fi, cable and carrier data all
        // count; the value tells which kind of connection the device has, not whether a server
        // answers.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否是WIFI网络
    /// </summary>
    /// <returns></returns>
    public static bool IsWIFINet()
    {
        // ReachableViaLocalAreaNetwork covers wired networks as well as Wi-Fi, so a cabled device
        // also returns true.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是运营商数据网络
    /// </summary>
    /// <returns></returns>
    public static bool IsCarrierDataNetwork()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        return false;
    }


    //unity工具类

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="name"></param>
    public static void LoadScene(string name)
    {
        // An empty name returns without loading anything; a null name throws on the Length read
        // before SceneManager is reached.
        if (name.Length < 1)
        {
            return;
        }

        // Single mode unloads every currently loaded scene before the new one becomes active.
        UnityEngine.SceneManagement.SceneManager.LoadScene(name, LoadSceneMode.Single);
    }

    public static void LoadSceneAdditive(string name)
    {
        if (name.Length < 1)
        {
            return;
        }

        // Additive mode keeps the loaded scenes and adds this one alongside them.
        UnityEngine.SceneManagement.SceneManager.LoadScene(name, LoadSceneMode.Additive);
    }

    //字符串工具类
    /// <summary>
    /// 将Vector3类型的vec转换成字符串x,y,z
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    public static string Vector3ToStringNoBracket(Vector3 vec)
    {
        string strTmp = vec.ToString();
        // The length argument LastIndexOf(")") - 1 equals the text between the brackets only
        // because '(' sits at index 0; for "(1, 2, 3)" the start is 1 and the length is 7, giving
        // "1, 2, 3" with the spaces kept.
        strTmp = strTmp.Substring(strTmp.IndexOf("(") + 1, strTmp.LastIndexOf(")") - 1);
        return strTmp;
    }

    /// <summary>
    /// 以分号作分隔符，将两个字符串加起来
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    /// <returns></returns>
    public static string AddStrWithColon(string str1, string str2)
    {
        return str1 + ";" + str2;
    }



    /// <summary>
    /// 以冒号作分隔符，将三个字符加起来
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    /// <param name="str3"></param>
    /// <returns></returns>
    public static string AddStrThreeColon(string str1, string str2, string str3)
    {
        // Note the field order: str3 comes before str2, so ("a", "b", "c") gives "a:c;b".
        return str1 + ":" + str3 + ";" + str2;
    }

    /// <summary>
    /// 以分号作分隔符，将两个字符串和Int值加起来
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    /// <returns></returns>
    public static string AddStrAndIntWithColon(string str1, string str2, int iValue)
    {
        return str1 + ";" + str2 + ";" + iValue.ToString();
    }

    /// <summary>
    /// 以分号作分隔符，将两个字符串和Float值加起来
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    public static string AddStrAndFloatWithColon(string str1, string str2, float Value)
    {
        return str1 + ";" + str2 + ";" + Value.ToString();
    }

    public static string AddStrAndFloatWithColon(string str1, string str2, int index, float Value)
    {
        // Produces a ';' ':' ';' pattern, e.g. ("a", "b", 2, 1.5f) gives "a;b:2;1.5"; the float is
        // formatted with the current culture.
        return str1 + ";" + str2 + ":" + index + ";" + Value.ToString();
    }

    /// <summary>
    /// 将以分号作分解符的字符串分解开来，变成两个字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void SplitStrAndIntWithColon(string sourceStr, out string str1, out string str2)
    {
        // Splits at the last ';', so AddStrAndIntWithColon output such as "a;b;5" yields "a;b" and
        // "5"; the input must contain a ';', since an index of -1 makes Substring throw.
        int iTmp = sourceStr.LastIndexOf(";");
        str1 = sourceStr.Substring(0, iTmp);
        str2 = sourceStr.Substring(iTmp + 1);
    }

    /// <summary>
    /// 将以分号作分解符的字符串分解开来，变成两个字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void SplitStrWithColon(string sourceStr, out string str1, out string str2)
    {
        // Splits at the first ';': "a;b;c" gives "a" and "b;c". At least one ';' is required.
        int iTmp = sourceStr.IndexOf(";");
        str1 = sourceStr.Substring(0, iTmp);
        str2 = sourceStr.Substring(iTmp + 1);
    }

    /// <summary>
    /// 将以冒号作分解符的字符串分解开来，变成两个字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void SplitStrWithSemicolon(string sourceStr, out string str1, out string str2)
    {
        // The separator here is ':', at its first occurrence: "k:v:w" gives "k" and "v:w".
        int iTmp = sourceStr.IndexOf(":");
        str1 = sourceStr.Substring(0, iTmp);
        str2 = sourceStr.Substring(iTmp + 1);
    }

    /// <summary>
    /// 将以 : 作分解符的字符串分解开来，变成两个字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void SplitStrThirdColon(string sourceStr, out string str1, out string str2)
    {
        // Same behaviour as SplitStrWithSemicolon: a split at the first ':'.
        int iTmp = sourceStr.IndexOf(":");
        str1 = sourceStr.Substring(0, iTmp);
        str2 = sourceStr.Substring(iTmp + 1);
    }

    /// <summary>
    /// 将以冒号分解符的字符串分解开来，变成三个字符串
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void SplitStrThreeColon(string sourceStr, out string str1, out string str2, out string str3)
    {
        // Needs at least two colons; with only one, both indexes match, the middle length becomes
        // -1 and Substring throws. Extra colons stay in the middle part: "a:b:c:d" gives "a",
        // "b:c" and "d".
        int iFirstColon = sourceStr.IndexOf(":");
        int iLastColon = sourceStr.LastIndexOf(":");
        str1 = sourceStr.Substring(0, iFirstColon);
        str2 = sourceStr.Substring(iFirstColon + 1, iLastColon - iFirstColon - 1);
        str3 = sourceStr.Substring(iLastColon + 1);
    }

    /// <summary>
    /// 将Vector3 格式的，以,分隔
    /// </summary>
    /// <param name="sourceStr"></param>
    /// <param name="vec"></param>
    public static void GetVector3FromStr(string sourceStr, out Vector3 vec)
    {
        // x is the text before the first comma, y the text between the first and second commas,
        // and z the text after the last comma, so "1, 2, 3" from Vector3ToStringNoBracket becomes
        // (1, 2, 3). float.Parse accepts the leading spaces and reads with the current culture.
        // With fewer than two commas an index of -1 reaches Substring, which throws.
        int iFirstComma = sourceStr.IndexOf(",");
        int iLastComma = sourceStr.LastIndexOf(",");
        string strX = sourceStr.Substring(0, iFirstComma);
        string TmpStr = sourceStr.Substring(sourceStr.IndexOf(",") + 1);
        string strY = TmpStr.Substring(0, TmpStr.IndexOf(","));
        string strZ = sourceStr.Substring(iLastComma + 1);

        vec.x = float.Parse(strX);
        vec.y = float.Parse(strY);
        vec.z = float.Parse(strZ);
    }

    public static int FN_GetIdByName(string name)
    {
        int id = 0;
        // Only the segment after the first '_' is read: "monster_12" gives 12 and so does
        // "monster_12_b"; a name without '_' gives 0, and a non-numeric second segment makes
        // int.Parse throw.
        string[] temp = name.Split('_');
        if (temp.Length > 1)
        {
            id = int.Parse(temp[1]);
        }
        return id;
    }

    public static string GetAnimationNameBySyncAnimation(CommonDefine.SyncAnimation index)
    {
        string ret = string.Empty;
        // Values other than Idle, Run and Death match no case and return the empty string.
        switch (index)
        {
            case CommonDefine.SyncAnimation.Idle:
                ret = CommonDefine.CharactorAnimationName.Idle;
                break;
            case CommonDefine.SyncAnimation.Run:
                ret = CommonDefine.CharactorAnimationName.Run;
                break;
            case CommonDefine.SyncAnimation.Death:
                ret = CommonDefine.CharactorAnimationName.Death;
                break;
        }
        return ret;
    }

    /// <summary>
    /// 判断坐标是否在圆圈内
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="circleCenterPos"></param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public static bool IsAtCircle(Vector2 pos, Vector2 circleCenterPos, float radius)
    {
        // Euclidean distance compared with <=, so a point on the rim counts: (3, 4) against centre
        // (0, 0) with radius 5 gives a distance of 5 and returns true.
        if (Mathf.Sqrt(Mathf.Pow((pos.x - circleCenterPos.x), 2) + Mathf.Pow((pos.y - circleCenterPos.y), 2)) <= radius)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 加载json文件
    /// </summary>
    /// <param name="filepath"></param>
    /// <returns></returns>
    public static string LoadJsonFromFile(string filepath)
    {
        string jsonStr = string.Empty;

        // GetStreamingAssetsPath already ends in "/", so filepath is given relative to it, e.g.
        // "cfg/items.json".
        string path = GetStreamingAssetsPath() + filepath;
        if (!File.Exists(path))
        {
            // A missing file yields the empty string rather than an exception, so callers treat ""
            // as not found.
            return jsonStr;
        }

        StreamReader sr = new StreamReader(path);

        if (null == sr)
        {
            return jsonStr;
        }

        jsonStr = sr.ReadToEnd();
        sr.Close();

        return jsonStr;
    }

    /// <summary>
    /// 流文件路径
    /// </summary>
    /// <returns></returns>
    public static string GetStreamingAssetsPath()
    {
        // Only the Windows and macOS editors read StreamingAssets directly; player builds read
        // from persistentDataPath, so data must be placed there for LoadJsonFromFile to find it.
        return Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor ? Application.streamingAssetsPath + "/" : Application.persistentDataPath + "/";
    }

    /// <summary>
    /// Upper bound on the length of the identifier GetDeviceUUID returns.
    /// </summary>
    private static int DeviceUUIDTotalLength = 50;
    public static bool ChangeDeviceUUID = false;

    /// <summary>
    /// 获取设备号，对长度做了一下限制
    /// IOS将UUID保存在keychain中，只要没有重置系统或者删除APP，UUID都不会变
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceUUID()
    {
        string strUUID = SystemInfo.deviceUniqueIdentifier;
        int iLength = strUUID.Length;
        if (iLength > DeviceUUIDTotalLength)
        {
            // Keeps the last 50 characters: a 64-character identifier loses its first 14.
            strUUID = strUUID.Substring(iLength - DeviceUUIDTotalLength);
        }

        return strUUID;
    }

    public static string GetDeviceName()
    {
        string strName = SystemInfo.deviceName;
        return strName;
    }

    /// <summary>
    /// 获取操作系统
    /// </summary>
    /// <returns></returns>
    public static string GetOperationSystem()
    {
        string strOS = SystemInfo.operatingSystem;
        return strOS;
    }

    /// <summary>
    /// 获取设备类型
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceType()
    {

        // Returns this fixed string on every platform without querying the device.
        return "android";
    }


    /// <summary>
    /// The Unix epoch converted to local time once, when the class is first used; in UTC+8 it is
    /// 1970-01-01 08:00. A time-zone change later in the session is not picked up.
    /// </summary>
    private static DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); //当地时区

    /// <summary>  
    /// 获得时间戳  
    /// </summary>  
    /// <returns></returns>  
    public static long GetTimeStamp(bool bflag = true)
    {
        // UTC now is measured against the UTC epoch, so the result does not depend on the device
        // zone; Convert.ToInt64 rounds to the nearest whole unit, halves to even, rather than
        // truncating.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        if (bflag)
        {
            return Convert.ToInt64(ts.TotalSeconds);
        }
        else
        {
            return Convert.ToInt64(ts.TotalMilliseconds);
        }
    }

    public static string NormalizeTimestamp0(long timeStamp)
    {
        // Seconds times 10,000,000 gives 100 ns ticks; 86400 becomes one day, so the result is
        // dtStart plus a day, "1970-01-02" in UTC+8.
        long time = timeStamp * 10000000;
        System.TimeSpan toNow = new System.TimeSpan(time);
        System.DateTime dt = dtStart.Add(toNow);
        string iTime = dt.ToString("yyyy-MM-dd");
        return iTime;
    }

    /// <summary>  
    /// 将Unix时间戳转换为DateTime类型时间  
    /// </summary>  
    /// <param name="d">double 型数字</param>  
    /// <returns>DateTime</returns>
    public static System.DateTime ConvertIntDateTime(double d)
    {
        System.DateTime time = System.DateTime.MinValue;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0));
        // Logs the local epoch on every call.
        Debug.Log(startTime);
        // d is in seconds and may be fractional: 90.5 gives the local epoch plus 1 minute 30.5
        // seconds.
        time = startTime.AddSeconds(d);
        return time;
    }

    public static string getTime(string _time, int Type)
    {

        //Unix时 Java时间（timeStamp）是一样 但是平时服务器给我们返回的时间多了一个后边的几个0，去掉就可以了，Java时间比Unix时间 我平时经常遇到返回毫秒的，转成DateTime 就相差1970多年。  

        string timestamp = _time;

        //方法二：推荐使用 DateTime.ToLocalTime()  

        DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));//当地时区  

        // Appending four zeros multiplies by 10,000, turning milliseconds into 100 ns ticks:
        // "1000" becomes 10,000,000 ticks, one second. The input must be digits only.
        long lTime = long.Parse(timestamp + "0000");//long 最大数值 （“8,817,841,171,935,807”） 十六位     
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = dt.Add(toNow);


        //返回系统长日期，不带时间例如2011/07/24  返回系统 短日期 1749/07/24  
        string timeC = dtResult.ToString("d", System.Globalization.CultureInfo.InvariantCulture);


        //返回系统长时间带时分秒  返回 11:50:48  回系统 短时间不带 秒 11:50  
        string timeD = dtResult.ToString("T", System.Globalization.CultureInfo.InvariantCulture);
        // Both are read in the invariant culture, whatever the device's: date MM/dd/yyyy and a
        // 24-hour time HH:mm:ss, which the indexes below expect.
        string[] date = timeC.Split('/');
        string[] time = timeD.Split(':');
        string[] realtime = timeD.Split(' ');
        // The invariant time has no AM/PM suffix, so the hour is already in 24-hour form here.
        string lastTime = timeD.Substring(timeD.Length - 2, 1);
        if (lastTime == "P")
        {
            int num = int.Parse(time[0]);
            num += 12;
            time[0] = num.ToString();
        }
        string convertDateStr;
        // For 2011-07-24 11:50:48, Type 0 gives " 07-24  11:50", with a leading space and two
        // spaces before the time, and Type 1 gives "2011-07-24"; any other Type returns null.
        switch (Type)
        {
            case 0:
                convertDateStr = " " + date[0] + "-" + date[1] + "  " + time[0] + ":" + time[1];
                break;
            case 1:
                convertDateStr = date[2] + "-" + date[0] + "-" + date[1];
                break;
            default:
                return null;
        }
        return convertDateStr;
    }

    /// <summary>
    /// DateTime对象转换int类型数据
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static int FN_GetConvertDateTimeInt(System.DateTime time)
    {
        double intResult = 0;
        // The same local epoch as dtStart, rebuilt on each call; the int cast drops fractional
        // seconds toward zero.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        intResult = (time - startTime).TotalSeconds;
        return (int)intResult;
    }

    /// <summary>
    /// 比较时间
    /// </summary>
    /// <returns><c>true</c>, if convert date time differenet was fned, <c>false</c> otherwise.</returns>
    /// <param name="timestamp">Timestamp.</param>
    public static bool FN_GetConvertDateTimedifferent(int timestamp)
    {
        double intResult = 0;
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Compares the current local seconds since the local epoch with timestamp, returning true
        // once that moment is reached or passed; a timestamp 10 s in the past gives 10 >= 0.
        intResult = (DateTime.Now - startTime).TotalSeconds;
        return (int)intResult - timestamp >= 0;
    }

    /// <summary>
    /// 获取字符串长度，非ASCII字符按2计
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public static int FN_GetStringCharNumber(string msg)
    {
        char[] iArr = msg.ToCharArray();
        int chineseWordSize = 0;
        for (int i = 0; i < iArr.Length; i++)
        {
            // Each UTF-16 code unit from 0 to 127 counts 1 and any other counts 2: "ab中" gives 4,
            // and a character stored as a surrogate pair counts 4.
            int charIndex = Convert.ToInt32(iArr[i]);
            if (charIndex >= 0 && charIndex <= 127)
            {
                chineseWordSize++;
            }
            else
            {
                chineseWordSize += 2;
            }
        }
        return chineseWordSize;
    }
}
