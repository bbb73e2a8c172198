using UnityEngine;

/// <summary>
/// A stage item the player selects and drags; StageItemManager forwards the touches.
/// </summary>
public interface IStageItem
{
    void OnSelected();
    void OnDeselected();
    void OnTouchDown(Vector2 touchPosition, GameObject handle);
    void OnTouchHold(Vector2 touchPosition);
    void OnTouchUp(Vector2 touchPosition);
}
