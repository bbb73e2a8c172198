using UnityEngine;

/// <summary>
/// Starts the game as its first scene would: the boot objects (Resources/Boot), then ScreenManager, which
/// enters Title; with a stage id, the stage test scene instead. Screen changes are printed.
/// </summary>
public static class Boot
{
    public static GameObject Start(string dataPath, string stageId = null)
    {
        EngineHost.Reset(dataPath);
        var boot = Object.Instantiate(Resources.Load<GameObject>("Boot"));
        boot.name = "Boot";
        if (stageId == null)
        {
            boot.transform.Find("ScreenManager").gameObject.SetActive(true);
            EngineHost.Print("screen: Title");
            ScreenManager.Instance.stateManager.stateChanged += (sender, e) => EngineHost.Print("screen: " + e.to);
            return boot;
        }
        EngineHost.SceneName = "StageUnitTest";
        StageUnitTest.StageId = stageId;
        var screen = Object.Instantiate(Resources.Load<GameObject>("Screens/Stage"));
        new GameObject("StageUnitTest").AddComponent<StageUnitTest>().stageScreen = screen.GetComponent<StageScreen>();
        return boot;
    }
}
