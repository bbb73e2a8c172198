/*
 * Debug GUI row of buttons, one per option, with an optional leading label; clicking a button
 * passes that option to the callback.
 */
using System;
using UnityEngine;

namespace DebugGUI {
	public class ListBox : Control {
		private string _label;
		private ListBoxCallback _callback;
		private Func<ListBoxOption[]> _options;
		private GUILayoutOption[] _buttonOptions;

		public ListBox(string label, Func<ListBoxOption[]> options, ListBoxCallback callback) : base() {
			_label = label;
			_callback = callback;
			_options = options;
		}

		public ListBox (string label, ListBoxOption[] options, ListBoxCallback callback) : this (label, () => options, callback) {
		}

		public ListBox(Func<ListBoxOption[]> options, ListBoxCallback callback) : this(null, options, callback) {
		}

		public ListBox (ListBoxOption[] options, ListBoxCallback callback) : this (() => options, callback)
		{
		}

		public override void Draw() {
			GUILayout.BeginHorizontal ();
			if (!string.IsNullOrEmpty (_label)) {
				GUILayout.Label (_label);
			}
			// The options delegate is re-read on every Draw, so the array form stays fixed while a
			// Func can change the buttons between frames.
			foreach (ListBoxOption option in _options()) {
				if (GUILayout.Button (option.name)) {
					_callback.Invoke (option);
				}
			}
			GUILayout.EndHorizontal ();
		}
	}
}
