/*
 * Holds one day's Soysauces, Lifes and Coins counts, fixed at construction; any count left out
 * defaults to zero.
 */
using UnityEngine;

public class DayBonus
{
	public DayBonus(int soysauces = 0, int lifes = 0, int coins = 0)
	{
		Soysauces = soysauces;
		Lifes = lifes;
		Coins = coins;
	}

	public int Soysauces {get; private set; }
	public int Lifes {get; private set; }
	public int Coins{get; private set; }
}
