/*
 * Builds a message popup that announces the named pack's display name as unlocked.
 */
using UnityEngine;

public static class UnlockedPackPopup
{
    public static MessagePopup Create(string packId)
    {
        var packData = PackMetadataContainer.Load().FindPack(packId);
        return MessagePopup.Create(string.Format("{0}が解放されました！", packData.DisplayName));
    }
}
