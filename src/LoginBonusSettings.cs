/*
 * Maps a consecutive-login day count to that day's DayBonus.
 */
using UnityEngine;

public class LoginBonusSettings
{
	public static DayBonus GetConsecutiveBonus(int days)
	{
		// Day seven and every later day give 10 coins.
		if (days >= 7) { return new DayBonus(coins: 10); }
		if (days == 6) { return new DayBonus(soysauces: 10); }
		if (days == 5) { return new DayBonus(soysauces: 5); }
		if (days == 4) { return new DayBonus(lifes: 5); }
		if (days == 3) { return new DayBonus(soysauces: 3); }
		if (days == 2) { return new DayBonus(soysauces: 2); }
		// Day one and any lower value, including zero or negatives, give one Soysauce.
		return new DayBonus(soysauces: 1);
	}
}
