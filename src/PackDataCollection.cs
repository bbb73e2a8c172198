/*
 * Keeps one PackData per pack listed in PackMetadataContainer. Awake loads the saved list or
 * builds a fresh one in Init, and the list is written back on pause, on quit or by a direct Save
 * call. Lookups and unlock calls find entries by PackId. Unlocking a pack also unlocks its
 * collection item in UserCoinData and logs the event to Google Analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PackDataCollection : SingletonMonoBehaviourFast<PackDataCollection>
{
    /// <summary>
    /// 存放檔的路徑
    /// </summary>
    private readonly string SAVE_PATH = "pack_data";

    #region && Properties && //

    /// <summary>
    /// 賣包資料集合
    /// </summary>
    public List<PackData> PackDatas { get; private set; }

    #endregion

    #region && MonoBehaviourFast methods && //

    protected override void Awake()
    {
        // 已經建立資料的時候從檔案載入
        // 沒有資料的時候建立一個初始值
        if (ES2.Exists(SAVE_PATH))
        {
            // A pack added to the metadata since the save gets a locked entry.
            PackDatas = ES2.LoadList<PackData>(SAVE_PATH);
            // A metadata pack whose Id matches no loaded entry gets a new entry appended, while
            // entries for packs no longer in the metadata are kept. Nothing is saved here, so new
            // entries reach disk at the next Save.
            foreach (var pack_metadata in PackMetadataContainer.Load().packs.Where(m => !PackDatas.Any(v => v.PackId == m.Id)))
            {
                PackDatas.Add(PackData.Create(pack_metadata.Id, false, false));
            }
        }
        else
        {
            Init();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Saves only when the app goes into the background, not when it resumes.
        if (pauseStatus)
            Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        PackDatas = new List<PackData>();

        // 作成一個Pack的清單
        var pack_metadatas = PackMetadataContainer.Load().packs;
        foreach (var pack_metadata in pack_metadatas)
        {
            // Passes true as the second argument only where the Id equals the first metadata
            // entry's Id, so that pack alone starts unlocked. An empty pack list skips the loop,
            // so index 0 is never read.
            PackDatas.Add(PackData.Create(pack_metadata.Id, //
                                           pack_metadata.Id == pack_metadatas[0].Id,
                                           false));
        }

        // Writing right away means the next Awake takes the load branch.
        Save();
    }

    /// <summary>
    /// 儲存到檔案
    /// </summary>
    public void Save()
    {
        // list 要加第2參數
        ES2.Save<PackData>(PackDatas, SAVE_PATH);
    }

    #region && stage manipulation methods && //

    public PackData GetPackData(string packId)
    {
        // First throws InvalidOperationException when no entry has this packId, and the lookups
        // below behave the same way.
        return PackDatas.First(v => v.PackId == packId);
    }

    /// <summary>
    /// Pack是否已經解鎖
    /// </summary>
    /// <param name="packId">Pack id</param>
    public bool IsUnlocked(string packId)
    {
        return PackDatas.First(v => v.PackId == packId).IsUnlocked.Value;
    }

    /// <summary>
    /// 解鎖Pack
    /// </summary>
    /// <param name="packId">Pack id</param>
    public void UnlockPack(string packId)
    {
        var packData = PackDatas.First(v => v.PackId == packId);
        var packMetadata = PackMetadataContainer.Load().FindPack(packId);

        // Sets the flag before the badge step, which a collectionItem of -1 skips.
        packData.IsUnlocked.Value = true;

        // 解鎖圖鑑項目
        if (packMetadata.collectionItem != -1)
        {
            UserCoinData.Instance.UnlockCollectionItem(packMetadata.collectionItem);
        }
        
        GoogleAnalyticsV3.instance.LogScreen("Unlock:" + packId);
    }

    /// <summary>
    /// 解鎖BOSS
    /// </summary>
    public void UnlockBoss(string packId)
    {
        PackDatas.First(v => v.PackId == packId).IsBossUnlocked = true;
    }

    /// <summary>
    /// 是否已經解鎖BOSS
    /// </summary>
    public bool IsUnlockedBoss(string packId)
    {
        return PackDatas.First(v => v.PackId == packId).IsBossUnlocked;
    }

    #endregion
}
