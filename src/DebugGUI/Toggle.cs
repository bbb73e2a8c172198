/*
 * Debug GUI checkbox: each Draw reads the getter, then passes the toggle's result to the setter
 * every frame, changed or not.
 */
using System;
using UnityEngine;

namespace DebugGUI {
	public class Toggle : Control {
		private string _label;
		private Func<bool> _getter;
		private Action<bool> _setter;

		public Toggle(string label, Func<bool> getter, Action<bool> setter) {
			_label = label;
			_getter = getter;
			_setter = setter;
		}

		public override void Draw() {
			_setter.Invoke(GUILayout.Toggle(_getter.Invoke(), _label));
		}
	}
}
