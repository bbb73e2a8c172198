/*
 * Debug GUI spacer that inserts a layout gap of the given height, 20 units by default; the height
 * can be changed between frames.
 */
using UnityEngine;

namespace DebugGUI {
	public class Space : Control {
		private float _height;

		public float height {
			get {
				return _height;
			}
			set {
				_height = value;
			}
		}

		public Space(float height)
		{
			_height = height;
		}

		public Space () : this (20f)
		{
		}

		public override void Draw ()
		{
			GUILayout.Space (_height);
		}
	}
}
