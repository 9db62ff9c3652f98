// Stand-in for FairyGUI's events: EventDispatcher, EventListener, EventContext, InputEvent and Stage (touch and key input the host sends).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public delegate void EventCallback0();
	public delegate void EventCallback1(EventContext context);

	/// <summary>
	/// Empty here, while FairyGUI's EventDispatcher also adds, removes and dispatches listeners by
	/// event type. Listeners in this stub exist only as the EventListener properties.
	/// </summary>
	public class EventDispatcher
	{
	}

	public class InputEvent
	{
		public float x { get; set; }
		public float y { get; set; }
		public int touchId { get; set; }
		public KeyCode keyCode { get; set; }
	}

	public class EventContext
	{
		public EventDispatcher sender { get; internal set; }
		public string type { get; internal set; }
		public object data;
		public InputEvent inputEvent { get; internal set; }
	}

	public class EventListener
	{
		readonly List<System.Delegate> _callbacks = new List<System.Delegate>();
		readonly EventDispatcher owner;
		readonly string type;

		public EventListener(EventDispatcher owner, string type)
		{
			this.owner = owner;
			this.type = type;
		}

		// A callback is kept once, however often it is added.
		void AddCallback(System.Delegate callback)
		{
			_callbacks.Remove(callback);
			_callbacks.Add(callback);
		}

		public void Add(EventCallback0 callback) { AddCallback(callback); }
		public void Add(EventCallback1 callback) { AddCallback(callback); }
		public void Remove(EventCallback0 callback) { _callbacks.Remove(callback); }
		public void Remove(EventCallback1 callback) { _callbacks.Remove(callback); }
		public void Call() { Call(null); }

		public void Call(object data)
		{
			if (_callbacks.Count == 0)
				return;
			EventContext context = new EventContext { sender = owner, type = type, data = data, inputEvent = data as InputEvent ?? new InputEvent() };
			foreach (System.Delegate callback in _callbacks.ToArray())
			{
				if (callback is EventCallback1 withContext)
					withContext(context);
				else
					((EventCallback0)callback)();
			}
		}
	}

	public class Stage : EventDispatcher
	{
		static Stage _inst;
		public static Stage inst { get { return _inst ??= new Stage(); } }
		public EventListener onKeyDown { get; private set; }
		public EventListener onTouchMove { get; private set; }
		public EventListener onTouchEnd { get; private set; }

		Stage()
		{
			onKeyDown = new EventListener(this, "onKeyDown");
			onTouchMove = new EventListener(this, "onTouchMove");
			onTouchEnd = new EventListener(this, "onTouchEnd");
		}
	}
}
