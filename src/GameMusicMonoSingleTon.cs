/*
 * Generic lazy singleton for MonoBehaviour subclasses: Instance creates a GameObject named after T
 * and adds T when none is stored, and Awake stores whichever T instance awakens, replacing any
 * earlier one.
 */
using UnityEngine;

/// <summary>
/// 主要用于Singleton ，降低代码出错概率（因其继承于Monobehavior非静态类）
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class GameMusicMonoSingleTon<T> : MonoBehaviour
    where T : GameMusicMonoSingleTon<T>
{

    //MonoBehaviour的静态对象
    private static T instance;
    //初始化静态对象
    public static T Instance
    {

        get
        {

            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();


            }
            return instance;

        }
    }


    //Singleton 的初始化，其代码仅仅执行一次
    protected virtual void Awake()
    {
        instance = this as T;
    }

}
