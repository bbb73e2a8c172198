/*
 * Base for editable stage items. A touch on a rotation handle rotates the item, any other touch
 * drags it, and handles dim during the drag. The expected order is OnTouchDown, then OnTouchHold
 * each frame, then OnTouchUp. Play records the pose and hides handles, and Reset restores that
 * pose, so Reset relies on an earlier Play. Every state change goes through SetState, which also
 * turns block detection off while playing.
 */
using UnityEngine;

public abstract class StageItemBase : MonoBehaviour, IStageItem, IPlayable
{
    public GameObject[] handles;

    private StageItemState itemState;
    private StageItemBlockDetector blockDetector;

    private Vector3 unplayedPosition;
    private Quaternion unplayedRotation;

    // position handle
    private Vector3 translationOffset = Vector3.zero;

    // rotation handle
    private Quaternion baseRotation = Quaternion.identity;
    /// <summary>
    /// The world point where the current rotation drag began.
    /// </summary>
    private Vector2 rotHandleTouchPos = Vector2.zero;

    /// <summary>
    /// Hidden deactivates the handles, Disabled shows them at 25% alpha during a drag, and Enabled
    /// shows them in full white.
    /// </summary>
    protected enum HandleState
    {
        Hidden = 0,
        Disabled = 1,
        Enabled = 2,
    };

    /// <summary>
    /// オブジェクトの現在の操作状態を取得します。
    /// </summary>
    public StageItemState State { get { return itemState; } }

    /// <summary>
    /// オブジェクトが現在再生中かどうかを取得します。
    /// </summary>
    public bool IsPlaying { get { return itemState == StageItemState.Playing; } }

    /// <summary>
    /// オブジェクトにブロックの検出機能を提供する <see cref="StageItemBlockDetector"/> を取得します。
    /// </summary>
    public StageItemBlockDetector BlockDetector { get { return blockDetector; } }

    public virtual void OnTouchDown(Vector2 touchPosition, GameObject handle)
    {
        var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(touchPosition);

        // Only a handle tagged RotationHandle starts rotation; any other handle, or none, starts a
        // drag.
        if (handle && handle.tag == "RotationHandle")
        {
            SetState(StageItemState.Rotating);

            baseRotation = transform.localRotation;
            rotHandleTouchPos = worldPos;
        }
        else
        {
            SetState(StageItemState.Translating);

            // The offset keeps the grabbed point under the finger: an item at (3,1) touched at
            // (2,1) gives (1,0).
            translationOffset = (Vector2)transform.position - worldPos;
        }

        SetHandleState(HandleState.Disabled);
    }

    public virtual void OnTouchHold(Vector2 touchPosition)
    {
        if (itemState == StageItemState.Rotating)
        {
            var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(touchPosition);
            var origin = (Vector2)transform.position;
            var start = rotHandleTouchPos - origin;
            var end = worldPos - origin;

            // The rotation is rebuilt each frame from the rotation at touch down, so it never
            // accumulates. A start vector of (1,0) and a current vector of (0,1) give 90 degrees
            // about z.
            transform.localRotation = baseRotation * Quaternion.FromToRotation(start, end);
        }
        else if (itemState == StageItemState.Translating)
        {
            var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(touchPosition);

            // The offset was built from Vector2 values, so its z is 0 and the dragged item always
            // sits at z -2.
            transform.position = new Vector3(worldPos.x, worldPos.y, -2) + translationOffset;
        }
    }

    public virtual void OnTouchUp(Vector2 touchPosition)
    {
        SetState(StageItemState.None);

        SetHandleState(HandleState.Enabled);
    }

    public virtual void OnSelected()
    {
    }

    public virtual void OnDeselected()
    {
        SetHandleState(HandleState.Hidden);
    }

    public virtual void Play()
    {
        SetState(StageItemState.Playing);

        // The pose is captured at Play, so Reset undoes only the motion during play, not earlier
        // edits.
        unplayedPosition = transform.position;
        unplayedRotation = transform.rotation;

        SetHandleState(HandleState.Hidden);
    }

    public virtual void Reset()
    {
        SetState(StageItemState.None);

        transform.position = unplayedPosition;
        transform.rotation = unplayedRotation;
    }

    protected virtual void Awake()
    {
        // Overrides must call this: SetState uses blockDetector, and the handles array must
        // already be assigned, each with a SpriteRenderer.
        SetHandleState(HandleState.Enabled);
        blockDetector = new StageItemBlockDetector(gameObject);
    }

    protected virtual void OnDestroy()
    {
        DisposableHelper.Dispose(ref blockDetector);
    }

    protected void SetState(StageItemState value)
    {
        itemState = value;
        // Blocking is detected in every state except Playing.
        blockDetector.CollisionEnabled = !(itemState == StageItemState.Playing);
    }

    protected void SetHandleState(HandleState state)
    {
        switch (state)
        {
            case HandleState.Hidden:
                {
                    foreach (var h in handles) { h.SetActive(false); }
                }
                break;
            case HandleState.Disabled:
                {
                    foreach (var h in handles)
                    {
                        h.SetActive(true);
                        h.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.25f);
                    }
                }
                break;
            case HandleState.Enabled:
                {
                    foreach (var h in handles)
                    {
                        h.SetActive(true);
                        h.GetComponent<SpriteRenderer>().color = Color.white;
                    }
                }
                break;
        }
    }
}
