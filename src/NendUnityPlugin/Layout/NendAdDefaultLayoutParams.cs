/*
 * Holds a gravity value and four edge offsets. Join writes them as one delimited string in the
 * fixed order gravity, left, top, right, bottom; for example, gravity 1 with zero offsets and ","
 * gives "1,0,0,0,0".
 */
using System.Text;

namespace NendUnityPlugin.Layout
{
    internal class NendAdDefaultLayoutParams
    {
        internal int gravity;
        internal float left;
        internal float top;
        internal float right;
        internal float bottom;

        internal virtual string Join(string delimiter)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(gravity);
            builder.Append(delimiter);
            builder.Append(left);
            builder.Append(delimiter);
            builder.Append(top);
            builder.Append(delimiter);
            builder.Append(right);
            builder.Append(delimiter);
            builder.Append(bottom);
            return builder.ToString();
        }
    }
}
