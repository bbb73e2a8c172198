/*
 * Singleton that holds the player's ball count, capped at 5 by GainOneBall, shows each change in a
 * label, and prices recovery by how many balls were regained.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BallManager : SingletonMonoBehaviourFast<BallManager>
{
    [SerializeField] Text numberOfBallText;
    int NumberOfBall { get; set; }
    int RecoveryCounter { get; set; }
    public int RecoveryCost {
        get {
            // Ten per recovered ball, capped at 30: a counter of 2 costs 20, and a counter of 5
            // costs 30.
            var value = RecoveryCounter * 10;
            return value > 3 * 10 ? 3 * 10 : value;
        }
    }

    void Start()
    {
        RecoveryCounter = 0;
    }

    public bool HaveEnoughBalls()
    {
        return NumberOfBall > 0;
    }

    public void ConsumeBall()
    {
        if (NumberOfBall <= 0)
        {
            return;
        }

        NumberOfBall--;
        numberOfBallText.text = NumberOfBall.ToString();
    }

    public void GainOneBall()
    {
        if (NumberOfBall >= 5) {
            return;
        }

        NumberOfBall++;
        RecoveryCounter++;
        numberOfBallText.text = NumberOfBall.ToString();
    }
    
    /// <summary>
    /// Sets the count directly, with no cap at 5, and leaves RecoveryCounter untouched.
    /// </summary>
    public void RestoreFullBalls(int numberOfBall)
    {
        NumberOfBall = numberOfBall;
        numberOfBallText.text = NumberOfBall.ToString();
    }
}
