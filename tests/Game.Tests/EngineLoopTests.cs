using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EngineLoopTests
{
    public EngineLoopTests() { Engine.Reset(); }

    [Fact]
    public void FixedWorldRotation_KeepsItsWorldRotationWhileTheParentTurns()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        child.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        child.AddComponent<FixedWorldRotation>();

        parent.transform.Rotate(0f, 90f, 0f);
        Assert.NotEqual(30f, child.transform.eulerAngles.y, 2);
        Engine.Tick();

        Assert.Equal(30f, child.transform.eulerAngles.y, 2);
    }
}
