// The callers' components, run by engine steps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from a fresh TestWorld, and Dispose puts back the frame-rate cap and touch list
/// a test may have changed before resetting again, so neither leaks into the next test.
/// </summary>
public class ComponentTests : IDisposable
{
	public ComponentTests() { TestWorld.Reset(); }

	public void Dispose()
	{
		Application.targetFrameRate = -1;
		Input.SetTouches();
		TestWorld.Reset();
	}

	static Color FpsColour(ShowFPS fps)
	{
		// The label colour is held only in the private style field, so it is read by reflection;
		// GetValue throws if ShowFPS has no instance field of that name.
		GUIStyle style = (GUIStyle)typeof(ShowFPS).GetField("style", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fps);
		return style.normal.textColor;
	}

	[Fact]
	public void ShowFPS_DrawsRateRedAtTwentyOrLess()
	{
		ShowFPS fps = new GameObject("fps").AddComponent<ShowFPS>();
		// After 0.1 s no rate has been measured yet, so the label shows 0.00, and in red because
		// zero is at or below twenty.
		Engine.Run(0.1f);
		Assert.Equal(new[] { "FPS : 0.00" }, GUI.Labels);
		Assert.Equal(Color.red, FpsColour(fps));
		// Uncapped, the engine's steps come out at 30 per second, which is above twenty and so
		// turns the colour black.
		Engine.Run(1.1f);
		Assert.Equal(new[] { "FPS : 30.00" }, GUI.Labels);
		Assert.Equal(Color.black, FpsColour(fps));
		// Capping to 20 makes the measured rate exactly twenty, which is still red: the threshold
		// includes its own value.
		Application.targetFrameRate = 20;
		Engine.Run(1.2f);
		Assert.Equal(new[] { "FPS : 20.00" }, GUI.Labels);
		Assert.Equal(Color.red, FpsColour(fps));
		// The label disappears on the very next step, so drawing checks Show every frame.
		fps.Show = false;
		Engine.Step();
		Assert.Empty(GUI.Labels);
	}

	[Fact]
	public void ShowCurFps_WritesRateToText()
	{
		GameObject go = new GameObject("fps");
		ShowCurFps cur = go.AddComponent<ShowCurFps>();
		cur.text = go.AddComponent<Text>();
		// Nothing is written before a full second has passed: the text is still empty at 0.9 s and
		// holds the rate once 1.1 s have gone by.
		Engine.Run(0.9f);
		Assert.Equal("", cur.text.text);
		Engine.Run(0.2f);
		Assert.Equal("FPS: 30.00", cur.text.text);
	}

	/// <summary>
	/// Drives one swipe over two engine steps, a Began touch at the start point and then an Ended
	/// touch at the end point, and returns what the component printed to the console in between.
	/// With two fingers the same touch is reported twice. The console is put back in finally even
	/// if a step throws.
	/// </summary>
	static string Swipe(float x0, float y0, float x1, float y1, int fingers = 1)
	{
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Touch t = new Touch { position = new Vector2(x0, y0), phase = TouchPhase.Began };
			Input.SetTouches(fingers == 1 ? new[] { t } : new[] { t, t });
			Engine.Step();
			t.position = new Vector2(x1, y1);
			t.phase = TouchPhase.Ended;
			Input.SetTouches(fingers == 1 ? new[] { t } : new[] { t, t });
			Engine.Step();
			Input.SetTouches();
		}
		finally
		{
			Console.SetOut(stdout);
		}
		return log.ToString().Trim();
	}

	[Fact]
	public void Gesture_PrintsSwipeDirection()
	{
		new GameObject("gesture").AddComponent<Gesture>();
		Engine.Step();
		// From (100,200) to (40,230) is dx -60, dy 30; the horizontal move is larger, so it prints
		// Left, and (130,300) gives dx 30, dy 100, so Up.
		Assert.Equal("Left", Swipe(100, 200, 40, 230));
		Assert.Equal("Right", Swipe(100, 200, 160, 230));
		Assert.Equal("Up", Swipe(100, 200, 130, 300));
		// (70,100) gives dx -30, dy -100: the vertical move wins and is negative, so Down.
		Assert.Equal("Down", Swipe(100, 200, 70, 100));
		// A tie counts as vertical; two fingers are ignored.
		Assert.Equal("Up", Swipe(100, 200, 150, 250));
		Assert.Equal("", Swipe(100, 200, 40, 200, 2));
	}

	[Fact]
	public void HeadBarMove_FacesTheCamera()
	{
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.rotation = Quaternion.Euler(60, 30, 0);
		GameObject bar = new GameObject("bar");
		bar.AddComponent<HeadBarMove>();
		Engine.Step();
		// Vector3 == compares within a small tolerance, so rounding in the quaternion maths does
		// not fail the check.
		Assert.True(cam.transform.forward == bar.transform.forward);
		// A second, straight-down rotation shows the bar follows the camera on every step rather
		// than once at start.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Engine.Step();
		Assert.True(cam.transform.forward == bar.transform.forward);
	}

	[Fact]
	public void JoystickMain_ShowsMoveAndEscapeQuits()
	{
		TestWorld.InitUi();
		// Records whether the package was already loaded, so finally removes it only when this
		// test added it.
		bool loaded = UIPackage.GetByName("Joystick") != null;
		GameObject go = new GameObject("joystick");
		UIPanel panel = go.AddComponent<UIPanel>();
		panel.packagePath = "UI/Joystick";
		panel.packageName = "Joystick";
		panel.componentName = "Main";
		JoystickMain main = go.AddComponent<JoystickMain>();
		// OnKeyDown is bound by name to the same instance, giving a delegate with the same target
		// and method, which is what Remove needs to match the stage listener.
		EventCallback1 onKey = (EventCallback1)Delegate.CreateDelegate(typeof(EventCallback1), main, "OnKeyDown");
		try
		{
			Engine.Step();
			// An upward drag on n1 shows its angle in n9.
			GComponent view = panel.ui;
			// In stage coordinates y grows downward, so a drag from (100,100) to (100,40) points
			// straight up and n9 shows 90.
			view.GetChild("n1").onTouchBegin.Call(new InputEvent { x = 100, y = 100 });
			Stage.inst.onTouchMove.Call(new InputEvent { x = 100, y = 40 });
			Assert.Equal("90", view.GetChild("n9").text);
			Stage.inst.onTouchEnd.Call(new InputEvent { x = 100, y = 40 });
			// Space must leave QuitRequested false; only Escape sets it.
			Stage.inst.onKeyDown.Call(new InputEvent { keyCode = KeyCode.Space });
			Assert.False(Engine.QuitRequested);
			Stage.inst.onKeyDown.Call(new InputEvent { keyCode = KeyCode.Escape });
			Assert.True(Engine.QuitRequested);
		}
		finally
		{
			// JoystickMain never removes its stage listener: take it off the shared stage.
			Stage.inst.onKeyDown.Remove(onKey);
			if (!loaded)
				UIPackage.RemovePackage("Joystick");
		}
	}

	[Fact]
	public void PlayData_SendsMileageWhileBegun()
	{
		TestWorld.InitUi();
		List<float> miles = new List<float>();
		// Every message on id 1 is cast to GameUIFloatMessage, so another message type on that id
		// would throw inside the dispatch.
		onEventListener<GameEventMessage> got = m => miles.Add(((GameUIFloatMessage)m).value);
		GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, 1, got);
		try
		{
			PlayData data = new GameObject("data").AddComponent<PlayData>();
			Engine.Run(0.5f);
			Assert.Empty(miles);
			data.IsBegin = true;
			// A second of play yields between 7 and 10 messages; the values count up from 1, so
			// the last one equals how many arrived.
			Engine.Run(1f);
			Assert.InRange(miles.Count, 7, 10);
			Assert.Equal(1f, miles[0]);
			Assert.Equal(miles.Count, miles[miles.Count - 1]);
		}
		finally
		{
			GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_UILOGIC, 1, got);
		}
	}

	[Fact]
	public void EndGameZone_ColoursZoneAndLowersShadow()
	{
		GameObject zone = new GameObject("zone");
		zone.AddComponent<MeshRenderer>();
		zone.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
		GameObject shadow = new GameObject("Shadow");
		shadow.transform.SetParent(zone.transform, false);
		shadow.AddComponent<MeshRenderer>();
		EndGameZone end = zone.AddComponent<EndGameZone>();
		end.Color = Color.red;
		end.ShadowColor = Color.black;
		end.ShadowMesh = shadow.AddComponent<MeshFilter>();
		// FN_init is called directly rather than through an engine step; the colours are then read
		// back from each renderer's property block.
		end.FN_init();

		MaterialPropertyBlock block = new MaterialPropertyBlock();
		zone.GetComponent<Renderer>().GetPropertyBlock(block);
		Assert.Equal(Color.red, block.GetColor("_Color"));
		shadow.GetComponent<Renderer>().GetPropertyBlock(block);
		Assert.Equal(Color.black, block.GetColor("_Color"));
		// SetParent with false leaves the shadow at the local origin, so this downward offset can
		// only come from FN_init.
		Assert.Equal(new Vector3(0, -0.1f, 0), shadow.transform.localPosition);
	}
}
