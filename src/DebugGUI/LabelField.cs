using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace DebugGUI {
	/// <summary>
	/// Draws a fixed caption beside a value that is read again on every draw, so it stays current.
	/// </summary>
	public class LabelField : Control {
		private string _label;
		private Func<string> _label2;

		/// <summary>
		/// The fixed-text form wraps the string in a lambda so both forms share one draw path.
		/// </summary>
		public LabelField (string label, string label2) : this (label, () => label2)
		{
		}

		public LabelField (string label, Func<string> label2)
		{
			_label = label;
			_label2 = label2;
		}

		public override void Draw ()
		{
			GUILayout.BeginHorizontal ();
			GUILayout.Label (_label);
			GUILayout.Label (_label2 ());
			GUILayout.EndHorizontal ();
		}
	}
}
