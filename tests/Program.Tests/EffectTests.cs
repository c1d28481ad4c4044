using UnityEngine;
using Xunit;

public class EffectTests
{
    public EffectTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void DestroySelfDeactivatesItsObjectOnceItsTimeIsUp()
    {
        var effect = new GameObject("Effect").AddComponent<DestroySelf>();
        effect.SetTimeOut(0.5f);
        for (int i = 0; i < 5; i++) EngineHost.Step(0.1f);
        Assert.True(effect.gameObject.activeSelf);
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.False(effect.gameObject.activeSelf);
    }
}
