using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Generic one-argument callback signature for event listeners.
/// </summary>
public delegate void onEventListener<TDelegateArgsType>(TDelegateArgsType t);
