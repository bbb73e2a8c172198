/*
 * Tab strip built from a ListBox of page titles above a Panel that holds only the selected page's
 * control. Clicking a title sets selectedIndex, which swaps the page, and page 0 starts selected.
 */
using System.Linq;
using UnityEngine;

namespace DebugGUI {
	public class TabControl : Control
	{
		private Panel _basePanel = new Panel();
		private Panel _pagePanel;
		private TabPage[] _tabPages;
		private int _selectedIndex = -1;

		public TabControl(TabPage[] tabPages) {
			_tabPages = tabPages;

			ListBoxOption[] options = tabPages.Select((TabPage page, int index) => new ListBoxOption(name: page.text, value: index)).ToArray();
			_basePanel.controls.Add(new ListBox(options, selectedOption => {
				selectedIndex = (int)selectedOption.value;
			}));
			_pagePanel = new Panel();
			_basePanel.controls.Add(_pagePanel);
			selectedIndex = 0;
		}

		public int selectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				var page = _tabPages.ElementAtOrDefault(value);
				if (page != null)
				{
					_selectedIndex = value;

					_pagePanel.controls.Clear();
					_pagePanel.controls.Add(page.control);
				}
				else
				{
					// An out-of-range index, e.g. 5 with three pages or -1, records -1 but leaves
					// the previous page shown.
					_selectedIndex = -1;
				}
			}
		}

		public override void Draw() {
			_basePanel.Draw();
		}
	}
}
