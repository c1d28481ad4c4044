/*
 * Builds one AnimationCurve per fog parameter, each passing through a start, middle and end
 * FogSettings value, so evaluating every curve at the same position from 0 to 1 gives one blended
 * fog state. Colour is split into separate red, green and blue curves because a curve holds a
 * single float, and alpha is not carried.
 */
using UnityEngine;

public class FogBlendCurves
{
    public readonly AnimationCurve StartDistanceCurve;

    public readonly AnimationCurve GlobalDensityCurve;

    public readonly AnimationCurve HeightScaleCurve;

    public readonly AnimationCurve HeightCurve;

    public readonly AnimationCurve FogColorRedCurve;

    public readonly AnimationCurve FogColorGreenCurve;

    public readonly AnimationCurve FogColorBlueCurve;

    /// <summary>
    /// Arguments arrive end first, but keys sit at start 0, middle 0.66 and end 1, so
    /// Evaluate(0.66f) on any curve returns middleSettings' value; the two-argument Keyframe
    /// constructor leaves zero tangents, so values ease through each key.
    /// </summary>
    public FogBlendCurves(FogSettings endSettings, FogSettings middleSettings, FogSettings startSettings) {
        StartDistanceCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.StartDistance), new Keyframe(0.66f, middleSettings.StartDistance), new Keyframe(1f, endSettings.StartDistance) });
        GlobalDensityCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.GlobalDensity), new Keyframe(0.66f, middleSettings.GlobalDensity), new Keyframe(1f, endSettings.GlobalDensity) });
        HeightScaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.HeightScale), new Keyframe(0.66f, middleSettings.HeightScale), new Keyframe(1f, endSettings.HeightScale) });
        HeightCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.Height), new Keyframe(0.66f, middleSettings.Height), new Keyframe(1f, endSettings.Height) });
        FogColorRedCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.FogColor.r), new Keyframe(0.66f, middleSettings.FogColor.r), new Keyframe(1f, endSettings.FogColor.r) });
        FogColorGreenCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.FogColor.g), new Keyframe(0.66f, middleSettings.FogColor.g), new Keyframe(1f, endSettings.FogColor.g) });
        FogColorBlueCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, startSettings.FogColor.b), new Keyframe(0.66f, middleSettings.FogColor.b), new Keyframe(1f, endSettings.FogColor.b) });
    }
}
