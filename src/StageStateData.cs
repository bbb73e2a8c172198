/// <summary>
/// Remembers which world page to reopen; kept in memory only.
/// </summary>
public class StageStateData : SingletonMonoBehaviourFast<StageStateData>
{
    public int CurrentPackIndex { get; set; }
}
