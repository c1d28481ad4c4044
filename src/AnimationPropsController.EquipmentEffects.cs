/*
 * Turns named equipment effects on and off for every BuiltinEquipmentEffects component found on
 * this object or its children. Start switches emission on for any smooth or smoke trail on each
 * matching effect and activates it. Stop switches trail emission off and hands those objects to
 * the DisableEffect coroutine, while effects without a trail are hidden at once.
 */
using System.Linq;
using UnityEngine;

public partial class AnimationPropsController : MonoBehaviour
{
    //入场特效
    public void StartBuiltinEquipmentEffect(string effectName)
    {
        // Without includeInactive, holders on inactive objects are skipped. Holders with a null
        // Effects list are filtered out so the inner Where cannot throw.
        var equipmentEffects = transform.GetComponentsInChildren<BuiltinEquipmentEffects>().Where(equipment => equipment.Effects != null);
        foreach (BuiltinEquipmentEffects effect in equipmentEffects)
        {
            // Matching uses the exact GameObject name, so every matching entry across all holders
            // is affected. Null slots are skipped.
            foreach (GameObject gameObject in effect.Effects.Where(effectObject => effectObject != null && effectObject.name == effectName))
            {
                MeltaRa.Effects.Trails.SmoothTrail smoothTrail = gameObject.GetComponent<MeltaRa.Effects.Trails.SmoothTrail>();
                MeltaRa.Effects.Trails.SmokeTrail smokeTrail = gameObject.GetComponent<MeltaRa.Effects.Trails.SmokeTrail>();
                if (smoothTrail != null)
                {
                    smoothTrail.Emit = true;
                }
                if (smokeTrail != null)
                {
                    smokeTrail.Emit = true;
                }
                gameObject.SetActive(true);
            }
        }
    }

    //出场特效
    public void StopBuiltinEquipmentEffect(string effectName)
    {
        var equipmentEffects = transform.GetComponentsInChildren<BuiltinEquipmentEffects>().Where(equipment => equipment.Effects != null);
        foreach (BuiltinEquipmentEffects effect in equipmentEffects)
        {
            foreach (GameObject gameObject in effect.Effects.Where(effectObject => effectObject != null && effectObject.name == effectName))
            {
                MeltaRa.Effects.Trails.SmoothTrail smoothTrail = gameObject.GetComponent<MeltaRa.Effects.Trails.SmoothTrail>();
                MeltaRa.Effects.Trails.SmokeTrail smokeTrail = gameObject.GetComponent<MeltaRa.Effects.Trails.SmokeTrail>();
                // The coroutine runs on this component, so it stops if this object is deactivated
                // first.
                if (smoothTrail != null || smokeTrail != null)
                {
                    if (smoothTrail != null)
                        smoothTrail.Emit = false;
                    if (smokeTrail != null)
                        smokeTrail.Emit = false;
                    StartCoroutine(DisableEffect(gameObject));
                }
                else
                {
                    gameObject.SetActive(false);
                }

            }
        }
    }
}
