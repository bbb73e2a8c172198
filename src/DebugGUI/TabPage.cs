/*
 * Pairs a tab title with the control shown while that tab is selected; both are fixed at
 * construction.
 */
using UnityEngine;

namespace DebugGUI {
	public class TabPage {
		private string _text;
		private Control _control;

		public string text {
			get {
				return _text;
			}
		}

		public Control control {
			get {
				return _control;
			}
		}

		public TabPage(string text, Control control)
		{
			_text = text;
			_control = control;
		}
	}
}
