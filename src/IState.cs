using System.Collections;

/// <summary>
/// A screen state that StateManager enters and leaves.
/// </summary>
public interface IState
{
    void OnEnter(Hashtable parameters);
    void OnExit();
}
