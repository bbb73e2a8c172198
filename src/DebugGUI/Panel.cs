/*
 * Container control that draws its child controls in list order inside a scroll view, keeping the
 * scroll position between frames. The controls list is exposed, so callers add and remove children
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DebugGUI
{
	public class Panel : Control
	{
		private List<Control> _controls = new List<Control>();

		private Vector2 _scrollPosition = Vector2.zero;

		public List<Control> controls
		{
			get
			{
				return _controls;
			}
		}

		public Panel()
		{
		}

		public Panel(IEnumerable<Control> controls)
			: this()
		{
			this._controls.AddRange(controls);
		}

		public override void Draw()
		{
			_scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
			foreach (Control control in _controls)
			{
				control.Draw();
			}
			GUILayout.EndScrollView();
		}
	}
}
