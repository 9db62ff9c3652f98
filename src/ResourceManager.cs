/*
 * Wraps Unity's Resources loading with a static cache keyed by a caller-chosen name rather than by
 * path. The single-object loaders first look the name up; on a miss they load from ResPath, log an
 * error when the load returns null and CheckError is set, then cache any non-null result. Bulk and
 * async loads go straight to Resources without touching the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager
{
    private static Dictionary<string, Object> m_dicResource = new Dictionary<string, Object>();

    public static bool CheckError = true;//检查错误标志，比如文件不存在什么的

    public static T LoadResource<T>(string name, string ResPath) where T : Object
    {
        // A hit returns whatever was first stored under name, regardless of ResPath; if that
        // object is not a T, the cast throws InvalidCastException.
        T obj = (T)IsExist(name);
        if (obj == null)
        {
            obj = (T)UnityEngine.Resources.Load(ResPath, typeof(T));
            if (obj == null && CheckError)
            {
                Debug.LogError(string.Format("Load Resource [{0}]{1} Failed", typeof(T).ToString(), ResPath));
            }
        }

        // Null results are not cached, so a failed name is loaded from ResPath again on the next
        // call.
        AddResource(name, obj);
        return obj;
    }

    public static Object LoadResource(string name, string ResPath, System.Type ResType)
    {
        Object obj = IsExist(name);
        if (obj == null)
        {
            obj = UnityEngine.Resources.Load(ResPath, ResType);
            if (obj == null && CheckError)
            {
                Debug.LogError(string.Format("Load Resource [{0}]{1} Failed", ResType.ToString(), ResPath));
            }
        }

        AddResource(name, obj);
        return obj;
    }

   /// <summary>
   /// 是否存在
   /// </summary>
   /// <returns></returns>
    public static Object IsExist(string name)
    {
        if (m_dicResource.ContainsKey(name))
        {
            return m_dicResource[name];
        }

        return null;
    }

    private static void AddResource(string name, Object obj)
    {
        // The first object stored under a name is kept; later ones are discarded.
        if (null == obj || null != IsExist(name))
            return;

        m_dicResource[name] = obj;
    }

    public static Object[] LoadAllObjResource(string ResPath)
    {
        Object[] objs = UnityEngine.Resources.LoadAll(ResPath);
        return objs;
    }

    public static T[] LoadAllResource<T>(string ResPath) where T : Object
    {
        T[] objs = UnityEngine.Resources.LoadAll<T>(ResPath);
        return objs;
    }

    public static ResourceRequest LoadResourceAsync<T>(string ResPath) where T : Object
    {
        ResourceRequest obj = UnityEngine.Resources.LoadAsync<T>(ResPath);
        if (null == obj && CheckError)
        {
            Debug.LogError(string.Format("Load ResourceAsync [{0}]{1} Failed", typeof(T).ToString(), ResPath));
        }
        return obj;
    }
    public static void UnLoadAsset(Object obj)
    {
        // Any cache entry pointing at this object is left in place.
        UnityEngine.Resources.UnloadAsset(obj);
    }

}
