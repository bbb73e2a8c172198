/*
 * Event data for state transitions: StateChangingEventArgs carries from and to plus a writable
 * cancel flag for handlers to set, while StateChangedEventArgs carries only from and to.
 */
using System;

public class StateChangingEventArgs : EventArgs
{
    public StateChangingEventArgs(string from, string to)
    {
        _from = from;
        _to = to;
    }

    private string _from;
    public string from
    {
        get
        {
            return _from;
        }
    }

    private string _to;
    public string to
    {
        get
        {
            return _to;
        }
    }

    /// <summary>
    /// Defaults to false; it is the only member either class lets a handler change.
    /// </summary>
    private bool _cancel;
    public bool cancel
    {
        get
        {
            return _cancel;
        }
        set
        {
            _cancel = value;
        }
    }
}

public class StateChangedEventArgs : EventArgs
{
    public StateChangedEventArgs(string from, string to)
    {
        _from = from;
        _to = to;
    }

    private string _from;
    public string from
    {
        get
        {
            return _from;
        }
    }

    private string _to;
    public string to
    {
        get
        {
            return _to;
        }
    }
}
