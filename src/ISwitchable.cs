/// <summary>
/// A block that a Switcher toggles.
/// </summary>
public interface ISwitchable
{
    void Switch();
}
