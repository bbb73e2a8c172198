/*
 * Holds the player's coin and card counts, collection-item unlock and read flags, invitation
 * state, the rate-us flag and already-rewarded codes, each saved under its own key. Awake loads
 * every value that has a saved key and falls back to a default otherwise. Save writes them all
 * back on pause, on quit or when called directly. Coins, cards and the invitation count are UniRx
 * reactive properties and the unlock flags a reactive collection, so subscribers see changes as
 * they happen. The unlock and read flag lists share indices, which CountUnreadCollectionItems
 * pairs up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class UserCoinData : SingletonMonoBehaviourFast<UserCoinData>
{
    /// <summary>
    /// Number of collection items (ALL)
    /// </summary>
    public const int ALL_COLLECTION_ITEM_COUNT = 87;

    #region && Fields && //

    /// <summary>
    /// Per-item read flags, indexed like collectionItemUnlockFlags; a plain list, so changing it
    /// sends no notifications.
    /// </summary>
    private List<bool> collectionReadFlags;
    /// <summary>
    /// Reactive, so changes to a flag reach subscribers through CollectionItemUnlockFlags.
    /// </summary>
    private ReactiveCollection<bool> collectionItemUnlockFlags; // バッジ開放フラグ
    private const string SAVE_PATH_NUMBER_OF_COIN = "number_of_coin";
    private const string SAVE_PATH_NUMBER_OF_CARD = "number_of_card";
    private const string SAVE_PATH_BADGES_UNLOCKS = "badges_unlocks";
    private const string SAVE_PATH_COLLECTION_READ_FLAGS = "album_open";

    private const string SAVE_PATH_NUMBER_OF_INVITEE = "number_of_invitee";
    private const string SAVE_PATH_INVITATION_CODE = "invitation_code";
    private const string SAVE_PATH_INVITATIONS_COUNT = "invitations_count";
    private const string SAVE_PATH_IS_INVITATION_COMPLETED = "is_invitation_completed";
    private const string SAVE_PATH_IS_RATEUS_COMPLETED = "is_rateus_completed";
    private const string SAVE_PATH_REWARDED_CODES = "rewarded_codes";

    #endregion

    #region && Properties && //

    /// <summary>
    /// 世界通貨の保有数
    /// </summary>
    public IntReactiveProperty NumberOfCoin { get; private set; }
    
    /// <summary>
    /// かける回数
    /// </summary>
    public IntReactiveProperty NumberOfCard { get; private set; }

    /// <summary>
    /// 招待した人数
    /// </summary>
    public int NumberOfInvitee { get; set; }

    /// <summary>
    /// Kept in memory only: Save writes neither this nor ExpirationTime.
    /// </summary>
    public string AccessToken { get; set; }
    
    /// <summary>
    /// 招待コード
    /// </summary>
    public string InvitationCode { get; set; }
    
    /// <summary>
    /// 使った招待コードの数
    /// </summary>
    public IntReactiveProperty InvitationsCount { get; set; }

    public DateTime ExpirationTime { get; set; }

    /// <summary>
    /// 招待が成功した
    /// </summary>
    public bool IsInvitationCompleted { get; set; }

    /// <summary>
    /// 評価が終了しました
    /// </summary>
    public bool IsRateUsCompleted { get; set; }

    /// <summary>
    /// Now a list of codes to reward once (past)
    /// </summary>
    public List<string> RewardedCodes { get; set; }

    /// <summary>
    /// Are there any of the collection item unlocked
    /// </summary>
    public IReactiveCollection<bool> CollectionItemUnlockFlags
    {
        // Returns the reactive collection itself as its interface type, so callers observe live
        // changes.
        get { return collectionItemUnlockFlags; }
    }

    #endregion

    #region && MonoBehaviourFast methods && //

    protected override void Awake()
    {
        // Without saved values, coins start at 0 and cards below start at 10.
        var numberOfCoin = ES2.Exists(SAVE_PATH_NUMBER_OF_COIN) ? ES2.Load<int>(SAVE_PATH_NUMBER_OF_COIN) : 0;
        NumberOfCoin = new IntReactiveProperty(numberOfCoin);
        
        var numberOfCard = ES2.Exists(SAVE_PATH_NUMBER_OF_CARD) ? ES2.Load<int>(SAVE_PATH_NUMBER_OF_CARD) : 10;
        NumberOfCard = new IntReactiveProperty(numberOfCard);

        // Without saved flags, both lists start as ALL_COLLECTION_ITEM_COUNT false entries, while
        // saved lists keep whatever length they were written with.
        var unlockFlags = ES2.Exists(SAVE_PATH_BADGES_UNLOCKS) ? ES2.LoadList<bool>(SAVE_PATH_BADGES_UNLOCKS) //
                                                             : Enumerable.Repeat(false, ALL_COLLECTION_ITEM_COUNT).ToList();
        collectionItemUnlockFlags = new ReactiveCollection<bool>(unlockFlags);

        if (ES2.Exists(SAVE_PATH_COLLECTION_READ_FLAGS))
        {
            collectionReadFlags = ES2.LoadList<bool>(SAVE_PATH_COLLECTION_READ_FLAGS);
        }
        else
        {
            collectionReadFlags = Enumerable.Repeat(false, ALL_COLLECTION_ITEM_COUNT).ToList();
        }
        
        // 招待機能
        NumberOfInvitee = ES2.Exists(SAVE_PATH_NUMBER_OF_INVITEE) //
                         ? ES2.Load<int>(SAVE_PATH_NUMBER_OF_INVITEE) : 0;
        InvitationCode = ES2.Exists(SAVE_PATH_INVITATION_CODE) ? ES2.Load<string>(SAVE_PATH_INVITATION_CODE) : string.Empty;
        var invitationsCount = ES2.Exists(SAVE_PATH_INVITATIONS_COUNT) ? ES2.Load<int>(SAVE_PATH_INVITATIONS_COUNT) : 0;
        InvitationsCount = new IntReactiveProperty(invitationsCount);
        IsInvitationCompleted = ES2.Exists(SAVE_PATH_IS_INVITATION_COMPLETED) ? ES2.Load<bool>(SAVE_PATH_IS_INVITATION_COMPLETED) : false;
        IsRateUsCompleted = ES2.Exists(SAVE_PATH_IS_RATEUS_COMPLETED) ? ES2.Load<bool>(SAVE_PATH_IS_RATEUS_COMPLETED) : false;
        RewardedCodes = ES2.Exists(SAVE_PATH_REWARDED_CODES) ? ES2.LoadList<string>(SAVE_PATH_REWARDED_CODES) : new List<string>();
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
    /// 儲存到檔案
    /// </summary>
    public void Save()
    {
        ES2.Save(NumberOfCoin.Value, SAVE_PATH_NUMBER_OF_COIN);
        ES2.Save(NumberOfCard.Value, SAVE_PATH_NUMBER_OF_CARD);
        // ToList puts the reactive collection's current values into a plain list for saving.
        ES2.Save(collectionItemUnlockFlags.ToList(), SAVE_PATH_BADGES_UNLOCKS);
        ES2.Save(collectionReadFlags, SAVE_PATH_COLLECTION_READ_FLAGS);

        ES2.Save(NumberOfInvitee, SAVE_PATH_NUMBER_OF_INVITEE);
        ES2.Save(InvitationCode, SAVE_PATH_INVITATION_CODE);
        ES2.Save(InvitationsCount.Value, SAVE_PATH_INVITATIONS_COUNT);
        ES2.Save(IsInvitationCompleted, SAVE_PATH_IS_INVITATION_COMPLETED);
        ES2.Save(IsRateUsCompleted, SAVE_PATH_IS_RATEUS_COMPLETED);
        ES2.Save(RewardedCodes, SAVE_PATH_REWARDED_CODES);
    }

    /// <summary>
    /// 世界通貨増減
    /// </summary>
    public void GainOneCoin()
    {
        NumberOfCoin.Value += 1;
    }
    
    /// <summary>
    /// カード増加
    /// </summary>
    public void GainOneCard()
    {
        NumberOfCard.Value += 1;
    }

    /// <summary>
    /// 世界通貨増減
    /// </summary>
    public void GainCoins(int numberOfGainCoins)
    {
        NumberOfCoin.Value += numberOfGainCoins;
    }

    /// <summary>
    /// 世界通貨増減
    /// </summary>
    public void UseCoins(int numberOfUseCoins)
    {
        // Subtracts directly, and subscribers to NumberOfCoin receive the new total.
        NumberOfCoin.Value -= numberOfUseCoins;
    }
    
    /// <summary>
    /// Submit a code
    /// </summary>
    public void MarkRewardedCode(string code)
    {
        // Calling it twice with one code adds the code twice; RewardedCodeExists still just
        // reports true.
        RewardedCodes.Add(code);
    }

    /// <summary>
    /// 報酬コードが存在するかどうか
    /// </summary>
    public bool RewardedCodeExists(string inputCode)
    {
        // Compares with ==, so matching is exact and case-sensitive.
        return RewardedCodes.Exists(code => code == inputCode);
    }

    /// <summary>
    /// あるバッジが開放されているかどうか
    /// </summary>
    public bool IsCollectionItemUnlocked(int index)
    {
        // Throws ArgumentOutOfRangeException for an index outside the flag list.
        return collectionItemUnlockFlags[index];
    }

    /// <summary>
    /// 全バッジが開放されているかどうか
    /// </summary>
    public bool AllCollectionItemsUnlocked()
    {
        // True only when every flag is set; an empty list would also give true.
        return collectionItemUnlockFlags.All(v => v);
    }
    
    /// <summary>
    /// Are all of the gacha badges unlocked ?
    /// </summary>
    public bool AllGachaCollectionItemsUnlocked(CollectionMetadata collectionMetadata)
    {
        var indices = collectionMetadata.items.Where(item => item.gacha).Select(item => item.index);
        // Checks only items marked gacha; if there are none, All returns true.
        return indices.All(index => collectionItemUnlockFlags[index]);
    }

    /// <summary>
    /// バッジ開放
    /// </summary>
    public void UnlockCollectionItem(int index)
    {
        // The item is now unlocked but stays unread until MarkCollectionItemAsRead runs, so it
        // counts in CountUnreadCollectionItems.
        collectionItemUnlockFlags[index] = true;
    }

    /// <summary>
    /// あるコレクションアイテムが読み済みかどうか
    /// </summary>
    public bool IsCollectionItemRead(int index)
    {
        return collectionReadFlags[index];
    }
    
    /// <summary>
    /// 未読バッジの数を調べる
    /// </summary>
    public int CountUnreadCollectionItems()
    {
        var ret = 0;
        // Walks only the indices both lists have, since saved lists may differ in length. Example:
        // unlock flags [true, true, false, true] and read flags [true, false, false] give count 3
        // and a result of 1, from index 1; index 3 is not checked.
        var count = Math.Min(collectionItemUnlockFlags.Count, collectionReadFlags.Count);

        for (int i = 0; i < count; ++i)
        {
            if (collectionItemUnlockFlags[i] && !collectionReadFlags[i])
                ret++;
        }

        return ret;
    }
    
    /// <summary>
    /// 未読バッジを開いた後呼び出し
    /// </summary>
    public void MarkCollectionItemAsRead(int index)
    {
        // Read flags are independent of unlock flags, so marking a locked item read keeps it out
        // of the unread count once it is unlocked.
        collectionReadFlags[index] = true;
    }
}
