// Stand-in for FairyGUI's UIPackage, UIConfig and UIPanel: a package is an XML view read from Resources (UI/<Package>.xml).
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using FairyGUI.Utils;

namespace FairyGUI
{
	public static class UIConfig
	{
		public static string defaultFont = "";
	}

	public class UIPackage
	{
		static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
		readonly Dictionary<string, XElement> _items = new Dictionary<string, XElement>();
		public string name { get; private set; }

		public static UIPackage AddPackage(string assetPath)
		{
			TextAsset asset = Resources.Load<TextAsset>(assetPath);
			if (asset == null)
				throw new System.Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
			XElement root = XElement.Parse(asset.text);
			string pkgName = (string)root.Attribute("name");
			if (_packages.TryGetValue(pkgName, out UIPackage had))
				return had;
			UIPackage pkg = new UIPackage { name = pkgName };
			foreach (XElement item in root.Elements())
				pkg._items[(string)item.Attribute("name")] = item;
			_packages[pkgName] = pkg;
			return pkg;
		}

		/// <summary>
		/// FairyGUI loads a package from an asset bundle, but this stub always throws
		/// NotSupportedException. The two-bundle form passes only the description bundle on, so it
		/// throws too.
		/// </summary>
		public static UIPackage AddPackage(AssetBundle bundle) { throw new System.NotSupportedException("FairyGUI: packages come from Resources here, not asset bundles"); }
		public static UIPackage AddPackage(AssetBundle desc, AssetBundle res) { return AddPackage(desc); }

		public static UIPackage GetByName(string pkgName)
		{
			return pkgName != null && _packages.TryGetValue(pkgName, out UIPackage pkg) ? pkg : null;
		}

		public static void RemovePackage(string pkgName)
		{
			if (!_packages.Remove(pkgName))
				throw new System.ArgumentException("FairyGUI: invalid package name: " + pkgName);
		}

		public static GObject CreateObject(string pkgName, string resName)
		{
			UIPackage pkg = GetByName(pkgName);
			XElement item = null;
			if (pkg == null || resName == null || !pkg._items.TryGetValue(resName, out item))
			{
				Debug.LogError("FairyGUI: resource not found - " + resName + " in " + pkgName);
				return null;
			}
			GObject obj = ViewReader.Build(item);
			obj.url = "ui://" + pkgName + "/" + resName;
			return obj;
		}

		// url: ui://<Package>/<item>
		public static GObject CreateObjectFromURL(string url)
		{
			int slash = url != null && url.StartsWith("ui://") ? url.IndexOf('/', 5) : -1;
			if (slash < 0)
			{
				Debug.LogError("FairyGUI: invalid url - " + url);
				return null;
			}
			return CreateObject(url.Substring(5, slash - 5), url.Substring(slash + 1));
		}
	}

	// The component of a package shown on a game object (e.g. a head bar), built on first use of `ui`.
	public class UIPanel : MonoBehaviour
	{
		public string packagePath;
		public string packageName;
		public string componentName;
		GComponent _ui;

		public GComponent ui
		{
			get
			{
				if (_ui == null)
				{
					if (UIPackage.GetByName(packageName) == null && !string.IsNullOrEmpty(packagePath))
						UIPackage.AddPackage(packagePath);
					GObject obj = UIPackage.CreateObject(packageName, componentName);
					_ui = obj != null ? obj.asCom : null;
				}
				return _ui;
			}
		}

		void OnDestroy()
		{
			if (_ui != null)
				_ui.Dispose();
		}
	}
}

namespace FairyGUI.Utils
{
	// Builds a view from its XML element: component, button (mode="Check"), text, input, image, graph, list
	// (defaultItem), each with name, optional text and page; components hold children, controllers and transitions.
	internal static class ViewReader
	{
		internal static GObject Build(XElement e)
		{
			GObject obj;
			switch (e.Name.LocalName)
			{
				case "component": obj = new GComponent(); break;
				case "button": obj = new GButton { mode = (string)e.Attribute("mode") == "Check" ? ButtonMode.Check : ButtonMode.Common }; break;
				case "text": obj = new GTextField(); break;
				case "input": obj = new GTextInput(); break;
				case "image": obj = new GImage(); break;
				case "graph": obj = new GGraph(); break;
				case "list": obj = new GList { defaultItem = (string)e.Attribute("defaultItem") }; break;
				default: throw new System.Exception("FairyGUI: unknown view element <" + e.Name + ">");
			}
			obj.name = (string)e.Attribute("name") ?? "";
			obj.page = (int?)e.Attribute("page") ?? -1;
			if (obj is GComponent com)
			{
				foreach (XElement c in e.Elements())
				{
					if (c.Name == "controller")
						com.controllers.Add(new Controller { name = (string)c.Attribute("name"), pageCount = (int?)c.Attribute("pages") ?? 2 });
					else if (c.Name == "transition")
						com.transitions.Add(new Transition { name = (string)c.Attribute("name"), duration = (float?)c.Attribute("duration") ?? 0.3f });
					else
						com.AddChild(Build(c));
				}
			}
			string text = (string)e.Attribute("text");
			if (text != null)
				obj.text = text;
			return obj;
		}
	}
}
