using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Saved progress of one stage: its pack, the cards taken and whether it was cleared.
/// </summary>
[Serializable]
public class CardData
{
    public string packId;
    public List<bool> gotCards;
    public bool isClear;

    /// <summary>
    /// Cleared with every card taken.
    /// </summary>
    public bool IsCompleted { get { return isClear && gotCards.All(got => got); } }

    public static CardData Create(string packId, int cardCount)
    {
        return new CardData { packId = packId, gotCards = Enumerable.Repeat(false, cardCount).ToList() };
    }

    public int NumberOfGottenCard()
    {
        return gotCards.Count(got => got);
    }

    public int NumberOfCardLeft()
    {
        return gotCards.Count - NumberOfGottenCard();
    }
}
