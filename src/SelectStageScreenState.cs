/*
 * Creates the SelectStage screen, then hands it the packId from GotoSelectStageScreen's table.
 */
using System.Collections;
using UnityEngine;

public class SelectStageScreenState : ScreenState
{
    public override void OnEnter(Hashtable parameters)
    {
        base.OnEnter(parameters);
        screen.GetComponent<SelectStage>().PackId = (string)parameters["packId"];
    }
}
