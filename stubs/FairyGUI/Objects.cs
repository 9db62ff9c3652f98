// Stand-in for FairyGUI's display objects: GObject and its kinds (component, button, text, input, image, graph, list), Controller, Transition, relations, GoWrapper.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
	public enum RelationType { Width, Height, Size }
	public enum ButtonMode { Common, Check }
	public delegate void PlayCompleteCallback();
	public delegate string ListItemProvider(int index);
	public delegate void ListItemRenderer(int index, GObject item);

	public class GObject : EventDispatcher
	{
		public string name = "";
		protected string _text = "";
		internal string url;
		internal int page = -1;
		bool _visible = true;
		List<(GObject obj, RelationType type)> _dependents;
		List<GObject> _relationTargets;

		public GComponent parent { get; internal set; }
		public bool enabled { get; set; } = true;
		// A child with a page is shown only while its parent's first controller is on that page.
		public bool visible
		{
			get { return _visible && (page < 0 || parent == null || parent.controllers.Count == 0 || parent.controllers[0].selectedIndex == page); }
			set { _visible = value; }
		}
		internal bool isDisposed { get; private set; }
		public float width { get; private set; }
		public float height { get; private set; }
		/// <summary>
		/// Here any object keeps its text, with null stored as an empty string. FairyGUI's base
		/// GObject returns null and ignores a set; only its text-bearing kinds store text.
		/// </summary>
		public virtual string text { get { return _text; } set { _text = value ?? ""; } }
		internal virtual string kind { get { return "object"; } }

		public EventListener onClick { get; private set; }
		public EventListener onTouchBegin { get; private set; }
		public EventListener onFocusIn { get; private set; }
		public EventListener onFocusOut { get; private set; }

		public GObject()
		{
			onClick = new EventListener(this, "onClick");
			onTouchBegin = new EventListener(this, "onTouchBegin");
			onFocusIn = new EventListener(this, "onFocusIn");
			onFocusOut = new EventListener(this, "onFocusOut");
		}

		public GComponent asCom { get { return this as GComponent; } }
		public GButton asButton { get { return this as GButton; } }
		public GTextField asTextField { get { return this as GTextField; } }
		public GTextInput asTextInput { get { return this as GTextInput; } }
		public GList asList { get { return this as GList; } }
		public GGraph asGraph { get { return this as GGraph; } }
		public GImage asImage { get { return this as GImage; } }

		// Objects related to this one follow its size changes.
		public void SetSize(float w, float h)
		{
			float dw = w - width, dh = h - height;
			width = w;
			height = h;
			if (_dependents != null)
				foreach (var (obj, type) in _dependents.ToArray())
					obj.SetSize(obj.width + (type == RelationType.Height ? 0 : dw), obj.height + (type == RelationType.Width ? 0 : dh));
		}

		public void AddRelation(GObject target, RelationType relationType)
		{
			(target._dependents ??= new List<(GObject, RelationType)>()).Add((this, relationType));
			(_relationTargets ??= new List<GObject>()).Add(target);
		}

		// The host's click: nothing on a disabled, hidden or disposed object; a check button toggles first.
		public void SimulateClick()
		{
			for (GObject o = this; o != null; o = o.parent)
				if (!o.enabled || !o.visible || o.isDisposed)
					return;
			if (this is GButton button && button.mode == ButtonMode.Check)
				button.selected = !button.selected;
			onClick.Call();
		}

		public virtual void Dispose()
		{
			if (isDisposed)
				return;
			isDisposed = true;
			if (parent != null)
				parent.RemoveChild(this);
			if (_relationTargets != null)
				foreach (GObject target in _relationTargets)
					target._dependents.RemoveAll(d => d.obj == this);
		}
	}

	public class GComponent : GObject
	{
		internal readonly List<GObject> children = new List<GObject>();
		internal readonly List<Controller> controllers = new List<Controller>();
		internal readonly List<Transition> transitions = new List<Transition>();
		public bool opaque { get; set; } = true;
		internal override string kind { get { return "component"; } }

		public GObject AddChild(GObject child)
		{
			if (child.parent != null)
				child.parent.RemoveChild(child);
			children.Add(child);
			child.parent = this;
			return child;
		}

		public GObject RemoveChild(GObject child)
		{
			if (children.Remove(child))
				child.parent = null;
			return child;
		}

		public GObject GetChild(string name) { return children.Find(c => c.name == name); }
		public Controller GetController(string name) { return controllers.Find(c => c.name == name); }
		public Transition GetTransition(string name) { return transitions.Find(t => t.name == name); }

		public override void Dispose()
		{
			if (isDisposed)
				return;
			foreach (Transition t in transitions)
				t.Stop();
			foreach (GObject child in children.ToArray())
				child.Dispose();
			base.Dispose();
		}
	}

	public class GButton : GComponent
	{
		public ButtonMode mode { get; set; }
		public bool selected { get; set; }
		internal override string kind { get { return "button"; } }

		// The title is the child named "title" when the button has one.
		public string title
		{
			get { GObject t = GetChild("title"); return t != null ? t.text : _text; }
			set { GObject t = GetChild("title"); if (t != null) t.text = value; else _text = value ?? ""; }
		}

		public override string text { get { return title; } set { title = value; } }
	}

	public class TextFormat
	{
		public int size = 24;
		public Color color = new Color(0, 0, 0, 1);
		public string font = UIConfig.defaultFont;
	}

	public class GTextField : GObject
	{
		public TextFormat textFormat { get; set; } = new TextFormat();
		public Color color { get { return textFormat.color; } set { textFormat.color = value; } }
		internal override string kind { get { return "text"; } }
	}

	public class GTextInput : GTextField
	{
		internal override string kind { get { return "input"; } }
	}

	public class GImage : GObject
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public float fillAmount { get; set; } = 1;
		internal override string kind { get { return "image"; } }
	}

	public class GoWrapper
	{
		public GameObject wrapTarget { get; private set; }
		public GoWrapper(GameObject go) { wrapTarget = go; }
	}

	public class GGraph : GObject
	{
		internal GoWrapper native;
		internal override string kind { get { return "graph"; } }

		// The graph owns the wrapped object: it is destroyed when replaced or when the graph goes.
		public void SetNativeObject(GoWrapper wrapper)
		{
			if (native != null && native.wrapTarget != null && native.wrapTarget != wrapper.wrapTarget)
				UnityEngine.Object.Destroy(native.wrapTarget);
			native = wrapper;
		}

		public override void Dispose()
		{
			if (!isDisposed && native != null && native.wrapTarget != null)
				UnityEngine.Object.Destroy(native.wrapTarget);
			base.Dispose();
		}
	}

	public class GList : GComponent
	{
		int _numItems;
		public string defaultItem { get; set; }
		public ListItemProvider itemProvider { get; set; }
		public ListItemRenderer itemRenderer { get; set; }
		internal override string kind { get { return "list"; } }

		// Every item is built all the same: nothing here needs a virtual list's reuse of items.
		public void SetVirtual() { }

		// Setting it rebuilds every item from the provider's URL (or defaultItem), then renders it.
		public int numItems
		{
			get { return _numItems; }
			// FairyGUI's non-virtual list keeps the items it has, adds or removes only the
			// difference through its pool, and renders each one. This stub disposes and rebuilds
			// every item even when the count is unchanged, and an item whose URL fails is skipped.
			set
			{
				foreach (GObject child in children.ToArray())
					child.Dispose();
				_numItems = value;
				for (int i = 0; i < value; i++)
				{
					GObject item = UIPackage.CreateObjectFromURL((itemProvider != null ? itemProvider(i) : null) ?? defaultItem);
					if (item == null)
						continue;
					AddChild(item);
					if (itemRenderer != null)
						itemRenderer(i, item);
				}
			}
		}
	}

	public class Controller
	{
		int _selectedIndex;
		public string name { get; internal set; }
		public int pageCount { get; internal set; }

		public int selectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (value < -1 || value >= pageCount)
					throw new System.IndexOutOfRangeException("controller " + name + ": " + value);
				_selectedIndex = value;
			}
		}
	}

	// Plays over its duration in unscaled engine time (the stage behaviour ticks it), then calls back.
	public class Transition
	{
		internal static readonly List<Transition> active = new List<Transition>();
		float _elapsed;
		PlayCompleteCallback _onComplete;
		public string name { get; internal set; }
		public float duration { get; internal set; }
		internal bool playing { get; private set; }

		public void Play(PlayCompleteCallback onComplete = null) { Start(onComplete); }
		/// <summary>
		/// Times the same as Play and, like it, animates nothing: in this stub a transition only
		/// waits its duration and then calls back, while FairyGUI's plays its items backwards.
		/// </summary>
		public void PlayReverse(PlayCompleteCallback onComplete = null) { Start(onComplete); }

		void Start(PlayCompleteCallback onComplete)
		{
			Stop();
			_onComplete = onComplete;
			_elapsed = 0;
			playing = true;
			active.Add(this);
			StageEngine.Ensure();
		}

		internal void Stop()
		{
			playing = false;
			_onComplete = null;
			active.Remove(this);
		}

		internal void Tick(float dt)
		{
			_elapsed += dt;
			if (_elapsed < duration)
				return;
			PlayCompleteCallback callback = _onComplete;
			Stop();
			if (callback != null)
				callback();
		}
	}
}
