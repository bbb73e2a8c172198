/*
 * Base state for one screen: OnEnter instantiates the prefab at Resources/Screens/<GameObject
 * name> under this object and raises screenCreated, and OnExit raises beforeScreenDestroy before
 * destroying the screen. Subclasses call base.OnEnter first so screen exists before they read it.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public class ScreenState : MonoBehaviour, IState
{
    public event EventHandler screenCreated;
    public event EventHandler beforeScreenDestroy;

    private GameObject _screen;
    public GameObject screen
    {
        get
        {
            return _screen;
        }
    }

    private GameObject _stageCanvas;

    public virtual void OnEnter(Hashtable parameters)
    {
        _screen = (GameObject)Instantiate(Resources.Load("Screens/" + name, typeof(GameObject)));
        _screen.transform.parent = transform;
		// Parenting preserves world scale by changing local scale, so it is set back to one here.
		_screen.transform.localScale = Vector3.one;
        OnScreenCreated(EventArgs.Empty);
    }

    public virtual void OnExit()
    {
        OnBeforeScreenDestroy(EventArgs.Empty);
        Destroy(_screen);

        if (_stageCanvas != null)
        {
            Destroy(_stageCanvas);
        }
    }

    protected virtual void OnScreenCreated(EventArgs e)
    {
        if (screenCreated != null)
        {
            screenCreated(this, e);
        }
    }

    protected virtual void OnBeforeScreenDestroy(EventArgs e)
    {
        if (beforeScreenDestroy != null)
        {
            beforeScreenDestroy(this, e);
        }
    }
}
