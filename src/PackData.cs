using System;
using UniRx;

/// <summary>
/// Saved lock state of one pack and of its boss stage.
/// </summary>
[Serializable]
public class PackData
{
    public string PackId { get; set; }
    public ReactiveProperty<bool> IsUnlocked { get; set; }
    public bool IsBossUnlocked { get; set; }

    public static PackData Create(string packId, bool isUnlocked, bool isBossUnlocked)
    {
        return new PackData
        {
            PackId = packId,
            IsUnlocked = new ReactiveProperty<bool>(isUnlocked),
            IsBossUnlocked = isBossUnlocked,
        };
    }
}
