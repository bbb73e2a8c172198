/*
 * When the Clear screen is entered, builds its screen through the base class, then copies the five
 * values GotoStageClear put in the table onto the ClearScreen component.
 */
using System.Collections;
using UnityEngine;

public class ClearScreenState : ScreenState
{
    public override void OnEnter(Hashtable parameters)
    {
        base.OnEnter(parameters);
        
        var clearScreen = screen.GetComponent<ClearScreen>();
        clearScreen.StageId = (string)parameters["stageId"];
        clearScreen.PackId = (string)parameters["packId"];
        clearScreen.AssetName = (string)parameters["assetName"];
        clearScreen.Description = (string)parameters["description"];
        clearScreen.RewardCarrot = (int)parameters["rewardCarrot"];
    }
}
