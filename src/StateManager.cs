using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Switches between the state objects in states, looked up by GameObject name.
/// </summary>
public class StateManager : MonoBehaviour
{
    public GameObject[] states;

    public GameObject current { get; private set; }
    public GameObject reserved { get; set; }
    public string lastStateName { get; private set; }
    public string reservedStateName { get { return reserved != null ? reserved.name : null; } }

    public event EventHandler<StateChangingEventArgs> stateChanging;
    public event EventHandler<StateChangedEventArgs> stateChanged;

    public GameObject GetState(string name)
    {
        return states.FirstOrDefault(state => state != null && state.name == name);
    }

    /// <summary>
    /// Leaves the current state and enters the named one before returning; returns null for an
    /// unknown name or when a stateChanging handler cancels.
    /// </summary>
    public GameObject ChangeState(string name, Hashtable parameters = null)
    {
        var next = GetState(name);
        if (next == null) return null;

        var from = current != null ? current.name : null;
        if (stateChanging != null)
        {
            var args = new StateChangingEventArgs(from, name);
            stateChanging(this, args);
            if (args.cancel) return null;
        }

        if (current != null) current.GetComponent<IState>().OnExit();
        lastStateName = from;
        current = next;
        current.GetComponent<IState>().OnEnter(parameters);

        if (stateChanged != null) stateChanged(this, new StateChangedEventArgs(from, name));
        return current;
    }
}
