/*
 * MonoBehaviour that hosts the debug GUI in one draggable, resizable window drawn through a root
 * Panel. Sizes and mouse positions are in GUI units, which are screen pixels divided by
 * ScreenNativeScale to match the scaling applied in OnGUI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DebugGUI {
	[DisallowMultipleComponent]
	public class Window : MonoBehaviour
	{
		public enum SizeMode {
			Pixel = 0,
			Percent = 1,
		}

		public SizeMode sizeMode;
		public string title = "Debug GUI";
		public float width = 320;
		public float height = 320;
		public bool visible = true;
		private Rect _rect;
		private Panel _panel = new Panel();

		private bool _resizing = false;
		private Vector2 _resizingClickPos = Vector2.zero;

		public List<Control> controls
		{
			get
			{
				return _panel.controls;
			}
		}

		public Rect rect
		{
			get
			{
				return _rect;
			}
		}

		void Start()
		{
			InitializeRect();
		}

		void Update()
		{
			float scale = ScreenNativeScale.Get();
			// Flips y to GUI's top-left origin and divides by the scale, so the mouse matches the
			// window rect's units.
			Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) * (1 / scale);
			if (Input.GetMouseButtonDown(0))
			{
				_resizingClickPos.x = mousePosition.x - _rect.xMax;
				_resizingClickPos.y = mousePosition.y - _rect.yMax;
				// A press within 20 units of the bottom-right corner starts a resize; the offset
				// is kept so the corner doesn't jump to the cursor.
				if (Mathf.Abs(_resizingClickPos.x) <= 20 && Mathf.Abs(_resizingClickPos.y) <= 20)
				{
					_resizing = true;
				}
			}
			else if (!Input.GetMouseButton(0))
			{
				_resizing = false;
			}

			if (_resizing)
			{
				_rect.width = mousePosition.x - _rect.x - _resizingClickPos.x;
				_rect.height = mousePosition.y - _rect.y - _resizingClickPos.y;
			}
		}

		void OnGUI()
		{
			float scale = ScreenNativeScale.Get();
			GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), Vector2.zero);
			if (visible)
			{
				DrawWindow();
			}
		}

		private void InitializeRect()
		{
			float scale = ScreenNativeScale.Get();
			switch (sizeMode)
			{
				case SizeMode.Pixel:
					_rect.width = width;
					_rect.height = height;
					break;
				case SizeMode.Percent:
					// Percent sizes are a share of the scaled screen, e.g. 1080 px wide at scale 2
					// with width 50 gives 270.
					_rect.width = Mathf.Round(Screen.width / scale * width / 100);
					_rect.height = Mathf.Round(Screen.height / scale * height / 100);
					break;
			}
			_rect.x = (Screen.width / scale - _rect.width) / 2;
			_rect.y = (Screen.height / scale - _rect.height) / 2;
		}

		private void DrawWindow()
		{
			// Resizing in Update sets no lower bound, so the rect is clamped to at least 100 by
			// 100 here.
			_rect.width = Mathf.Max(_rect.width, 100);
			_rect.height = Mathf.Max(_rect.height, 100);
			_rect = GUI.Window(0, _rect, id =>
			{
				if (GUI.Button(new Rect(_rect.width - 35 - 5, 5, 35, 25), "x"))
				{
					visible = false;
				}
				// Only the top 20 units drag the window; the x button hides it until visible is
				// set again.
				GUI.DragWindow(new Rect(0, 0, _rect.width, 20));
				GUILayout.Space(10);
				_panel.Draw();
			}, title);
		}
	}
}
