/*
 * Debug GUI button: it is drawn on each OnGUI pass and invokes its callback on the pass that
 * reports a click.
 */
using UnityEngine;

namespace DebugGUI {
	public class Button : Control
	{
		private string _text;
		private ButtonCallback _callback;

		public Button(string text, ButtonCallback callback) {
			_text = text;
			_callback = callback;
		}

		public override void Draw ()
		{
			if (GUILayout.Button (_text)) {
				_callback.Invoke ();
			}
		}
	}
}
