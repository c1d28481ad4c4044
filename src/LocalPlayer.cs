using UnityEngine;

public class LocalPlayer : MobileInstance
{
}
