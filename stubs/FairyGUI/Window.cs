// Stand-in for FairyGUI's Window and GRoot: shown windows, their per-frame update (a hidden stage behaviour), and the text dump the host prints as the screen.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
	public class Window
	{
		bool _inited;
		public GComponent contentPane { get; set; }
		public bool isShowing { get { return GRoot.inst.shown.Contains(this); } }
		internal bool isDisposed { get; private set; }

		public void Show() { GRoot.inst.ShowWindow(this); }

		public void Hide()
		{
			if (isShowing)
				DoHideAnimation();
		}

		public void HideImmediately() { GRoot.inst.HideWindowImmediately(this); }

		// GRoot calls it when the window is put on screen: the first time runs OnInit.
		internal void Added()
		{
			if (!_inited)
			{
				_inited = true;
				OnInit();
			}
			if (isShowing)
				DoShowAnimation();
		}

		internal void Removed() { OnHide(); }
		internal void Update() { OnUpdate(); }

		protected virtual void OnInit() { }
		protected virtual void OnShown() { }
		protected virtual void OnHide() { }
		protected virtual void OnUpdate() { }
		protected virtual void DoShowAnimation() { OnShown(); }
		protected virtual void DoHideAnimation() { HideImmediately(); }

		public virtual void Dispose()
		{
			if (isDisposed)
				return;
			isDisposed = true;
			if (isShowing)
				HideImmediately();
			if (contentPane != null)
				contentPane.Dispose();
		}
	}

	public class GRoot : GComponent
	{
		static GRoot _inst;
		internal readonly List<Window> shown = new List<Window>();
		public static GRoot inst { get { return _inst ??= new GRoot(); } }
		float contentScaleFactor = 1;

		GRoot()
		{
			name = "GRoot";
			SetSize(Screen.width, Screen.height);
		}

		// The screen is scaled so that the design size fits it; GRoot's size is the screen in design units.
		public void SetContentScaleFactor(int designResolutionX, int designResolutionY)
		{
			contentScaleFactor = Mathf.Min((float)Screen.width / designResolutionX, (float)Screen.height / designResolutionY);
			SetSize(Screen.width / contentScaleFactor, Screen.height / contentScaleFactor);
		}

		public Vector2 GlobalToLocal(Vector2 pt) { return new Vector2(pt.x / contentScaleFactor, pt.y / contentScaleFactor); }

		// Puts the window on top; a window newly put on screen gets OnInit (first time) and DoShowAnimation.
		public void ShowWindow(Window win)
		{
			bool added = shown.Remove(win) == false;
			shown.Add(win);
			StageEngine.Ensure();
			if (added)
				win.Added();
		}

		public void HideWindowImmediately(Window win)
		{
			if (shown.Remove(win))
				win.Removed();
		}

		// The object at `path` (child names joined by '/') in the shown windows' panes, topmost first.
		public GObject FindShown(string path)
		{
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				GObject obj = shown[i].contentPane;
				foreach (string part in path.Split('/'))
					obj = obj is GComponent com ? com.GetChild(part) : null;
				if (obj != null)
					return obj;
			}
			return null;
		}

		// The screen: per shown window (topmost first) a header, then one line per child:
		// path, kind, "text", selected (buttons), enabled=false, visible=false, native object, controller pages.
		public string Dump()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				GComponent pane = shown[i].contentPane;
				if (pane == null)
					continue;
				sb.Append('[').Append(pane.url ?? pane.name).Append(']');
				DumpComponent(sb, pane, "");
			}
			return sb.ToString();
		}

		static void DumpComponent(StringBuilder sb, GComponent com, string prefix)
		{
			foreach (Controller c in com.controllers)
				sb.Append(' ').Append(c.name).Append('=').Append(c.selectedIndex).Append('/').Append(c.pageCount);
			sb.Append('\n');
			foreach (GObject child in com.children)
			{
				string path = prefix + child.name;
				sb.Append(path).Append(' ').Append(child.kind);
				if (child.text.Length > 0)
					sb.Append(" \"").Append(child.text.Replace("\n", "\\n")).Append('"');
				if (child is GButton b && (b.selected || b.mode == ButtonMode.Check))
					sb.Append(" selected=").Append(b.selected ? "true" : "false");
				if (!child.enabled)
					sb.Append(" enabled=false");
				if (!child.visible)
					sb.Append(" visible=false");
				if (child is GGraph g && g.native != null && g.native.wrapTarget != null)
					sb.Append(" native=").Append(g.native.wrapTarget.name);
				if (child is GComponent childCom)
					DumpComponent(sb, childCom, path + "/");
				else
					sb.Append('\n');
			}
		}
	}

	// The hidden stage behaviour: each frame it advances transitions and updates the shown windows.
	// Made on first need and again after it was destroyed (e.g. by the engine's reset).
	class StageEngine : MonoBehaviour
	{
		static StageEngine _inst;

		internal static void Ensure()
		{
			if (_inst == null)
				_inst = new GameObject("[FairyGUI Stage]").AddComponent<StageEngine>();
		}

		void Update()
		{
			float dt = Time.unscaledDeltaTime;
			foreach (Transition t in Transition.active.ToArray())
				if (t.playing)
					t.Tick(dt);
			foreach (Window w in GRoot.inst.shown.ToArray())
				if (w.isShowing)
					w.Update();
		}
	}
}
