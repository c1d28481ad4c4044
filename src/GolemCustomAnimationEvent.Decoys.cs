using UnityEngine;

public partial class GolemCustomAnimationEvent : MonoBehaviour
{
	/// <summary>
	/// Several event names forward to the same target, so clips can use different event names for
	/// one action.
	/// </summary>
	private void __BB_OBFUSCATOR_27()
	{
		// The lookup runs on every event; if the grandparent lacks GolemCustomAnimations,
		// GetComponent returns null and the call throws.
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_5();
	}

	/// <summary>
	/// Unity animation events find these methods by name, so renaming one detaches it from every
	/// clip that names it. Each handler walks two parents up, so this object must sit at least two
	/// levels below the root, or parent is null and the call throws.
	/// </summary>
	private void __BB_OBFUSCATOR_1()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_59();
	}

	private void __BB_OBFUSCATOR_4()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_25();
	}

	private void __BB_OBFUSCATOR_7()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_38();
	}

	private void __BB_OBFUSCATOR_12()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_67();
	}

	private void __BB_OBFUSCATOR_19()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_5();
	}

	private void __BB_OBFUSCATOR_3()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_79();
	}

	private void __BB_OBFUSCATOR_24()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_75();
	}

	private void __BB_OBFUSCATOR_18()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_38();
	}

	private void __BB_OBFUSCATOR_6()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_61();
	}

	private void __BB_OBFUSCATOR_26()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_78();
	}

	private void __BB_OBFUSCATOR_20()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_78();
	}

	private void __BB_OBFUSCATOR_11()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_15();
	}

	private void __BB_OBFUSCATOR_21()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_15();
	}

	/// <summary>
	/// This event name matches a controller method name, but it forwards to a different controller
	/// method.
	/// </summary>
	private void __BB_OBFUSCATOR_5()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_25();
	}

	private void __BB_OBFUSCATOR_9()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_74();
	}

	private void __BB_OBFUSCATOR_16()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_58();
	}

	private void __BB_OBFUSCATOR_23()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_47();
	}

	private void __BB_OBFUSCATOR_13()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_1();
	}

	private void __BB_OBFUSCATOR_15()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_31();
	}

	private void __BB_OBFUSCATOR_2()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_75();
	}

	private void __BB_OBFUSCATOR_17()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_42();
	}

	private void __BB_OBFUSCATOR_0()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_62();
	}

	private void __BB_OBFUSCATOR_10()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_5();
	}

	private void __BB_OBFUSCATOR_22()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_74();
	}

	private void __BB_OBFUSCATOR_8()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_74();
	}

	private void __BB_OBFUSCATOR_25()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_68();
	}

	private void __BB_OBFUSCATOR_28()
	{
		base.transform.parent.parent.GetComponent<GolemCustomAnimations>().__BB_OBFUSCATOR_15();
	}
}
