/*
 * Keeps the bonus state in PlayerPrefs as an int, 0 when unset, and saves to disk on every
 * assignment.
 */
using UnityEngine;

public static class FirstSoysauceBonus
{
	public static FirstSoysauceBonusState State
	{
		get
		{
			return (FirstSoysauceBonusState)RawState;
        }
		set
		{
			RawState = (int)value;
		}
	}

	static int RawState
	{
		get { return PlayerPrefs.GetInt("first_soysauce_bonus_state", 0); }
		set
		{
			PlayerPrefs.SetInt("first_soysauce_bonus_state", value);
            PlayerPrefs.Save();
		}
	}
}
