/*
 * Base debug GUI control whose virtual Draw does nothing by default.
 */
namespace DebugGUI
{
    public class Control
    {
        public virtual void Draw()
        {
        }
    }
}
