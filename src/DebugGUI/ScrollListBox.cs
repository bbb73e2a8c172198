/*
 * Like ListBox, but the option buttons stack in a vertical scroll view beside the label, and the
 * scroll position is kept across frames.
 */
using System;
using UnityEngine;

namespace DebugGUI {
	public class ScrollListBox : Control
	{
		private string _label;
		private ListBoxCallback _callback;
		private Func<ListBoxOption[]> _options;
		private GUILayoutOption[] _scrollViewOptions;

		private Vector2 _scrollPosition = Vector2.zero;

		/// <summary>
		/// Layout options passed to the scroll view; null is replaced by an empty array when
		/// drawing.
		/// </summary>
		public GUILayoutOption[] scrollViewOptions {
			set {
				_scrollViewOptions = value;
			}
			get {
				return _scrollViewOptions;
			}
		}

		public ScrollListBox(string label, Func<ListBoxOption[]> options, ListBoxCallback callback) : base() {
			_label = label;
			_callback = callback;
			_options = options;
		}

		public ScrollListBox (string label, ListBoxOption[] options, ListBoxCallback callback) : this (label, () => options, callback) {
		}

		public ScrollListBox(Func<ListBoxOption[]> options, ListBoxCallback callback) : this(null, options, callback) {
		}

		public ScrollListBox (ListBoxOption[] options, ListBoxCallback callback) : this (() => options, callback)
		{
		}

		public override void Draw() {
			GUILayout.BeginHorizontal ();
			// The label is drawn unconditionally here, unlike ListBox.
			GUILayout.Label (_label);

			GUILayout.BeginVertical ();
			_scrollPosition = GUILayout.BeginScrollView (_scrollPosition, scrollViewOptions ?? new GUILayoutOption[0]);

			// Options are re-read on each Draw, so a Func source can change the list while it is
			// shown.
			foreach (ListBoxOption option in _options()) {
				if (GUILayout.Button (option.name)) {
					_callback.Invoke (option);
				}
			}

			GUILayout.EndScrollView ();
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal ();
		}
	}
}
