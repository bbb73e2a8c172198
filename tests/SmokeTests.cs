using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void EngineSteps()
    {
        EngineHost.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "smoke"));
        EngineHost.Step();
        Assert.True(Time.frameCount > 0);
    }
}
