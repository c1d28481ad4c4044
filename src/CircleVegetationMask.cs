/*
 * Tests whether a point lies within Radius of Center on the horizontal plane, for one vegetation
 * type only, and stores cubic bounds around the circle when Init runs.
 */
using UnityEngine;
using AwesomeTechnologies;

public class CircleVegetationMask : FMEBCMDKMKM
{
  public Vector3 Center;
  public VegetationType TargetType;
  public float Radius = 0.1f;

public override bool Contains(Vector3 point, VegetationType vegetationType, bool useIncludeFilter, bool useExcludeFilter)
  {
    if (TargetType != vegetationType)
      return false;
    // Height is ignored because only x and z are compared, and a point exactly at Radius is
    // excluded.
    return (double) Vector2.Distance(new Vector2(point.x, point.z), new Vector2(Center.x, Center.z)) < Radius;
  }

private Bounds GetMaskBounds()
  {
    // A cube with side 2 × Radius, centered on Center; the default Radius of 0.1 gives a size of
    // 0.2 on each axis.
    return new Bounds(Center, new Vector3(Radius * 2f, Radius * 2f, Radius * 2f));
  }

public void Init()
    {
KLGCPEHGHHN = GetMaskBounds();
  }
}
