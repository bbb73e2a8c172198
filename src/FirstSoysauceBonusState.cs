/// <summary>
/// Stored in PlayerPrefs as an int, so the values must not change.
/// </summary>
public enum FirstSoysauceBonusState
{
    Unconfirmed = 0,
    Receivable = 1,
    Received = 2,
}
