using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Timed effects (§14), driven as the client drives them; the object-property and visual-state handlers run from the
/// start (ObjectUpdateTests).
/// </summary>
public class ObjectPropertyTests
{
    public ObjectPropertyTests()
    {
        // xUnit makes a new instance for each test, so every test starts on a freshly reset host.
        EngineHost.Reset();
    }

    static GameObject[] Children(GameObject parent, params string[] names)
    {
        return names.Select(name =>
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }).ToArray();
    }

    [Fact]
    public void AnEffectStopsEmittingEarlyThenGoesAtTheEndOfItsLifetime()
    {
        var effect = new GameObject("Effect");
        var sparks = Children(effect, "Sparks")[0].AddComponent<ParticleSystem>();
        sparks.startLifetime = 1f;
        effect.AddComponent<AutoDestroyParticle>().Lifetime = 4f;
        var burst = new GameObject("Burst").AddComponent<ParticleSystem>();
        var main = burst.main;
        main.loop = false;
        main.duration = 1f;
        burst.gameObject.AddComponent<AutoDestroyParticle>();
        // Steps of 0.1 s bracket each deadline. At 1.9 s the one-second, non-looping burst is gone
        // while the sparks still emit, and by 2.3 s they have stopped.
        for (int i = 0; i < 19; i++) EngineHost.Step(0.1f);
        Assert.True(sparks.enableEmission);
        Assert.True(burst == null);
        for (int i = 0; i < 4; i++) EngineHost.Step(0.1f);
        Assert.False(sparks.enableEmission);
        // At 3.9 s the effect still stands; by 4.4 s its 4 s Lifetime is over.
        for (int i = 0; i < 16; i++) EngineHost.Step(0.1f);
        Assert.True(effect != null);
        for (int i = 0; i < 5; i++) EngineHost.Step(0.1f);
        Assert.True(effect == null);
    }
}
