using System;

/// <summary>
/// Pays the login bonus once a day.
/// </summary>
public class BonusManager : SingletonMonoBehaviourFast<BonusManager>
{
    /// <summary>
    /// The daily bonus popup has this many stamps; later days stay on the last one.
    /// </summary>
    const int STAMP_COUNT = 7;

    /// <summary>
    /// On the first call of a day: counts the login, pays and saves that day's bonus and returns
    /// true. Returns false on every other call.
    /// </summary>
    public bool CheckLoginBonus()
    {
        var data = LoginBonusData.Instance;
        var today = DateTime.Now.Date;
        var last = data.LastUpdatedAt;
        if (last.HasValue && last.Value.Date >= today) return false;

        var consecutive = last.HasValue && last.Value.Date == today.AddDays(-1);
        data.ConsecutiveLoginDays = consecutive ? Math.Min(data.ConsecutiveLoginDays + 1, STAMP_COUNT) : 1;
        data.TotalLoginDays++;
        data.LastUpdatedAt = DateTime.Now;
        data.Save();

        // Soysauce is NumberOfCoin and coins are NumberOfCard, as in Gacha.
        var bonus = LoginBonusSettings.GetConsecutiveBonus(data.ConsecutiveLoginDays);
        var coinData = UserCoinData.Instance;
        coinData.NumberOfCoin.Value += bonus.Soysauces;
        coinData.NumberOfCard.Value += bonus.Coins;
        coinData.Save();
        LifeData.Instance.GainLifes(bonus.Lifes);
        LifeData.Instance.Save();
        return true;
    }
}
