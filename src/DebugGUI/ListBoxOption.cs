/*
 * Immutable name and value pair: the name is the button text, and the value is handed back to the
 * callback.
 */
namespace DebugGUI {
	public class ListBoxOption
	{
		private string _name;
		private object _value;

		public string name {
			get {
				return _name;
			}
		}

		public object value {
			get {
				return _value;
			}
		}

		public ListBoxOption(string name, object value = null)
		{
			_name = name;
			_value = value;
		}
	}
}
