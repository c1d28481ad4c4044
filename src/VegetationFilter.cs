/*
 * Decides whether a vegetation item falls inside a circular mask, first narrowing by vegetation
 * type using public flags that Init also copies into the base class filter settings.
 */
using AwesomeTechnologies;
using UnityEngine;

public class VegetationFilter : CircleVegetationMask
{
    public bool UnclassifiedOnly;
    public bool PlantsOnly;
    public bool TreesOnly;
    public bool ObjectsOnly;
    public bool LargeObjectsOnly;

    public override bool Contains(Vector3 position, VegetationType vegetationType, bool useCircle, bool useSquare)
    {
        // Each enabled flag rejects every other type, so enabling two different flags rejects
        // everything.
        if (UnclassifiedOnly && vegetationType != default(VegetationType))
        {
            return false;
        }

        if (PlantsOnly && vegetationType != VegetationType.Plant)
        {
            return false;
        }

        if (TreesOnly && vegetationType != VegetationType.Tree)
        {
            return false;
        }

        if (ObjectsOnly && vegetationType != VegetationType.Objects)
        {
            return false;
        }

        if (LargeObjectsOnly && vegetationType != VegetationType.LargeObjects)
        {
            return false;
        }

        // Distance ignores height: with Center at the origin and Radius 5, position (3, 100, 4)
        // gives exactly 5 and is excluded.
        return Vector2.Distance(new Vector2(position.x, position.z), new Vector2(Center.x, Center.z)) < Radius;
    }

    public void Init()
    {
        base.Init();
        // Flags changed after this call affect Contains but not these fields.
        UseUnclassifiedFilter = UnclassifiedOnly;
        UsePlantFilter = PlantsOnly;
        UseTreeFilter = TreesOnly;
        UseObjectFilter = ObjectsOnly;
        UseLargeObjectFilter = LargeObjectsOnly;
    }
}
