/*
 * Tracks per-stage card progress, keyed by stage Id, for every stage of every pack in
 * PackMetadataContainer. Awake loads the saved dictionary or builds one in Init, and it is written
 * back on pause, on quit or by Save. Stage queries and updates index the dictionary directly. The
 * pack-level counts filter entries by their packId and feed the next-pack and rate-us thresholds.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class StageCardData : SingletonMonoBehaviourFast<StageCardData>
{
    /// <summary>
    /// 存放檔的路徑
    /// </summary>
    private readonly string SAVE_PATH = "card_data";

    #region && Properties && //

    /// <summary>
    /// 卡牌資料集合
    /// </summary>
    public Dictionary<string, CardData> CardDatas { get; private set; }

    #endregion

    #region && MonoBehaviourFast methods && //

    protected override void Awake()
    {
        // 已經建立資料的時候從檔案載入
        // 沒有資料的時候建立一個初始值
        if (ES2.Exists(SAVE_PATH))
        {
            // The loaded dictionary is used as-is; only Init builds entries from the metadata.
            CardDatas = ES2.LoadDictionary<string, CardData>(SAVE_PATH);
        }
        else
        {
            Init();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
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
        // All of Stage in All of Pack.
        var stage_metadatas = PackMetadataContainer.Load().packs.SelectMany(pack => pack.stages);

        CardDatas = new Dictionary<string, CardData>();

        // 作成一個對應清單
        foreach (var metadata in stage_metadatas)
        {
            var data = CardData.Create(metadata.Pack, metadata.Card);
            // Add throws ArgumentException if two stages share an Id.
            CardDatas.Add(metadata.Id, data);
        }

        Save();
    }

    /// <summary>
    /// 儲存到檔案
    /// </summary>
    public void Save()
    {
        ES2.Save(CardDatas, SAVE_PATH);
    }

    #region && stage manipulation methods && //

    /// <summary>
    /// 卡牌是否已經被取得
    /// </summary>
    /// <param name="index">卡牌index</param>
    public bool GetAlreadyGotOneCard(string stageId, int index)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown stageId, and gotCards
        // is then indexed directly by index.
        return CardDatas[stageId].gotCards[index];
    }

    /// <summary>
    /// 取得卡牌
    /// </summary>
    /// <param name="index">卡牌index</param>
    public void ObtainOneCard(string stageId, int index)
    {
        // Only marks the card in memory; it reaches disk at the next Save.
        CardDatas[stageId].gotCards[index] = true;
    }

    /// <summary>
    /// 設定這個階段已經解決了
    /// </summary>
    /// <param name="stageId">階段id</param>
    public void SetSolved(string stageId)
    {
        CardDatas[stageId].isClear = true;

        GoogleAnalyticsV3.instance.LogScreen("Clear:" + stageId);
    }

    /// <summary>
    /// 取得卡牌的數量
    /// </summary>
    public int GetNumberOfCards()
    {
        var ret = 0;

        for (int i = 0; i < CardDatas.Count; ++i)
        {
            // Sums NumberOfGottenCard across every stage entry, whatever its pack.
            ret += CardDatas.Values.ElementAt(i).NumberOfGottenCard();
        }

        return ret;
    }

    public int GetNumberOfSolvedForPack(string packId)
    {
        // Counts cleared stages among entries whose packId matches, so an unknown packId gives 0.
        return  CardDatas.Where(kvp => kvp.Value.packId == packId) //
                               .Count(kvp => kvp.Value.isClear);
    }

    public int GetNumberOfCompletedForPack(string packId)
    {
        return CardDatas.Where(kvp => kvp.Value.packId == packId) //
                        .Count(kvp => kvp.Value.IsCompleted);
    }

    /// <summary>
    /// Stage12全クリアできれば次のStageをアンロック可能
    /// </summary>
    public bool CanUnlockNextPack(string packId)
    {
        return GetNumberOfSolvedForPack(packId) >= 12;
    }

    /// <summary>
    /// Stage10クリアすると評価ポップアップ表示
    /// </summary>
    public bool CanShowRateUsPopup(string packId)
    {
        // For a pack with 11 solved stages this returns true, while CanUnlockNextPack still needs
        // one more.
        return GetNumberOfSolvedForPack(packId) >= 10;
    }

    #endregion

}
