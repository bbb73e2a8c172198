/*
 * Extends the default layout string with icon settings, appending the size, the two flags and the
 * title colour after the five base fields, nine fields in all.
 */
using System.Text;

namespace NendUnityPlugin.Layout
{
    internal class NendAdIconLayoutParams : NendAdDefaultLayoutParams
    {
        internal int size;
        internal bool isSpaceEnabled = true;
        internal bool isTitleVisible = true;
        internal string titleColor = "#000000";

        internal override string Join(string delimiter) 
        {
            StringBuilder builder = new StringBuilder(base.Join(delimiter));
            builder.Append(delimiter);
            builder.Append(size);
            builder.Append(delimiter);
            // Writes lowercase literals rather than relying on bool.ToString, which gives "True"
            // or "False".
            builder.Append(isSpaceEnabled ? "true" : "false");
            builder.Append(delimiter);
            builder.Append(isTitleVisible ? "true" : "false");
            builder.Append(delimiter);
            builder.Append(titleColor);
            return builder.ToString();
        }
    }
}
