using HighlightingSystem;
using Magica;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static WorldEventTests;

public class EffectTests : ErrorFreeTests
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

    [Fact]
    public void TheServersEffectArgumentsReachEffectsAtAPlaceOnAnObjectAndInFlight()
    {
        using var session = new ClientSession();
        LocalPlayer player = Enter(session);
        Chat(session, "/effect Ring 0 Radius=3;ShaderProps=COLOR:_Color~#FF0000/SHAPE:Square");
        Chat(session, "/effect Burst 0 Lifetime=2");
        Chat(session, "/effect Sparkles 2003 Bone=Model;EffectId=Glitter;Scale=2");
        Chat(session, "/effect Sparkles 1001 WispIndex=2;Radius=3");
        Chat(session, "/effect Fireball 1001 2003 WispIndex=2;Orient=2Loc");
        Chat(session, "/effect Nope 1001 2003");
        Chat(session, "/effect Bolt 1001 2003 Bone=Model");
        Assert.True(session.Until(() => GameObject.Find("/Bolt") != null));
        Assert.Contains("[View] Ring: (scale 3 2 3), Square(Ring (Instance) _Color=#FF0000FF)", log.Text);
        Assert.Contains("[View] Burst: Particles(emitting 2s)", log.Text);
        Assert.Equal(Vector3.one * 2f, Object(2003).transform.Find("Model/Glitter").localScale);
        Transform slot = player.transform.Find("WispBaseEffect(Clone)/Slot2");
        Assert.Equal(new Vector3(3f, 2f, 3f), slot.Find("WispEffect2").localScale);
        Assert.Same(slot.gameObject, GameObject.Find("/Fireball").GetComponent<ProjectileEffect>().SourceObject);
        Assert.Same(player.transform.Find("Model").gameObject, GameObject.Find("/Bolt").GetComponent<EffectSettings>().Source);
    }

    [Fact]
    public void TheLibrarysEffectsRunTheirScriptsOnTheObjectAndTheCameraUntilTheyGo()
    {
        using var session = new ClientSession();
        Enter(session);
        GameObject camera = Camera.main.gameObject;
        foreach (string effect in new[] { "CameraShake 0 Magnitude=3", "ObjectGlow Color=00FF00;Pulsing=true", "PotionHeal 1001 Color=FF00FF", "WispBeam 1001 WispIndex=1;BeamLength=10", "WispBeam 0", "Drunk 0", "ClubDrug 0", "SacredCactus 0", "GrayScreen 1001", "ScreenOverlay 0" })
        {
            Chat(session, "/effect " + effect);
        }
        Assert.True(session.Until(() => camera.GetComponent<ScreenOverlay>() != null));
        Assert.Null(GameObject.Find("/WispBeam"));
        Assert.Equal(2, camera.GetComponents<MotionBlur>().Length);
        Assert.True(camera.GetComponent<BlurEffect>() && camera.GetComponent<GlowEffect>() && camera.GetComponent<VortexEffect>() && camera.GetComponent<NoiseEffect>());
        Assert.True(session.Until(() => log.Text.Contains("saturation 0\n") && log.Text.Contains("[View] Main Camera: (moved")));
        Assert.Contains("EffectHitPoint/ObjectGlow, glow #00FF00FF flashing", log.Text);
        Assert.Contains("[View] PotionHeal: (emitting #FF00FFFF)", log.Text);
        Assert.Contains("[View] WispEffect1: Beam(line 10), End, Lightning(emitting)", log.Text);
        Assert.True(session.Until(() => GameObject.Find("/ScreenOverlay") == null && camera.GetComponents<MonoBehaviour>().Length == 2, 7f));
        Assert.Null(Object(2003).GetComponent<Highlighter>());
        Assert.Equal(1f, camera.GetComponent<PostProcessingBehaviour>().profile.colorGrading.settings.basic.saturation);
    }
}
