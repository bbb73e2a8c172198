/// <summary>
/// The root of a stage prefab; StageScreen gives it the stage id.
/// </summary>
public interface IStage
{
    string StageId { get; set; }
}
