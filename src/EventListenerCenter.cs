/*
 * Maps each key to one multicast delegate so several handlers can share an event key. Adding
 * combines a handler into the key's chain, removing one strips it back out, and dispatch invokes
 * the whole chain with a single argument. Removing the last handler leaves the key present with a
 * null delegate, so HasEventListener still reports true.
 */
using System.Collections.Generic;
/// <summary>
/// 事件侦听中间类
/// </summary>
/// <typeparam name="TKeyType">事件关键字</typeparam>
/// <typeparam name="TDelegateArgsType">事件处理函数</typeparam>
public class EventListenerCenter<TKeyType, TDelegateArgsType>  
{
    // >>对字典进行封装.作为事件侦听中间桥梁.
    protected Dictionary<TKeyType, onEventListener <TDelegateArgsType >> m_dicEventListener;

    public EventListenerCenter()
    {
        m_dicEventListener = new Dictionary<TKeyType, onEventListener<TDelegateArgsType>>(); 
    }
    // 添加监听
    public bool AddEventListener(TKeyType key, onEventListener<TDelegateArgsType> listener)
    {
        if (listener == null)
        {
            return false;
        }

        if (!HasEventListener(key))
        {
            // 不是存在监听列表中,建立空的项，消除下面if的判断
            m_dicEventListener[key] = null;
        }
        // Delegate.Combine with a null first argument returns the listener itself; adding the same
        // handler twice makes it run twice per dispatch.
        m_dicEventListener[key] = (onEventListener<TDelegateArgsType>)System.Delegate.Combine(m_dicEventListener[key], listener);

        return true;
    }
    // 移除监听
    public void RemoveEventListener(TKeyType key, onEventListener<TDelegateArgsType> listener)
    {
        if (HasEventListener(key))
        {
            m_dicEventListener[key] = (onEventListener<TDelegateArgsType>)System.Delegate.Remove(m_dicEventListener[key], listener);
        }
    }
    // 移除key
    public void RemoveEventListener(TKeyType key)
    {
        if (HasEventListener(key))
        {
            m_dicEventListener.Remove(key);
        }
    }
    // 分发事件消息.
    public void DispatchEventListener(TKeyType key, TDelegateArgsType t)
    {
    	if (HasEventListener(key))
    	{
            onEventListener<TDelegateArgsType> listeners = m_dicEventListener[key];
    		// Handlers run in the order they were added; if one throws, the rest are skipped and
    		// the exception reaches the caller.
    		if (listeners != null)
                listeners(t);
    	}
    }
    public void DispatchEventListenerOnce(TKeyType key, TDelegateArgsType t)
    {
        DispatchEventListener(key, t);
        // Drops the key and every handler on it, so later adds start a fresh chain.
        RemoveEventListener(key);
    }
    // 是否存在key
    public bool HasEventListener(TKeyType key)
    { 
    	return m_dicEventListener.ContainsKey(key);
    }
    // 清楚所有监听.
    public void RemoveAllEventListener()
    { 
    	m_dicEventListener.Clear();
    }
	
}
