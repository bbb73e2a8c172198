/*
 * Debug GUI row that shows a label beside a value. The value delegate is called on every Draw, so
 * a Func keeps the value live, while the string constructor fixes it.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace DebugGUI {
	public class LabelField : Control {
		private string _label;
		private Func<string> _value;

		public LabelField (string label, string value) : this (label, () => value)
		{
		}

		public LabelField (string label, Func<string> value)
		{
			_label = label;
			_value = value;
		}

		public override void Draw ()
		{
			GUILayout.BeginHorizontal ();
			GUILayout.Label (_label);
			GUILayout.Label (_value ());
			GUILayout.EndHorizontal ();
		}
	}
}
