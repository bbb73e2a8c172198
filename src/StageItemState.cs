/// <summary>
/// What a stage item is doing; None is the idle default.
/// </summary>
public enum StageItemState
{
    None,
    Rotating,
    Translating,
    Playing,
    Stretching,
}
