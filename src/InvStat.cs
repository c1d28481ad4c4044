/*
 * Holds one serializable item stat: its kind, whether the amount is flat or percent, and the
 * integer amount. The two comparers give each stat a sort key and return -1, 0 or 1 by comparing
 * the keys. The key puts the favoured kind first, then the other of Damage and Armor, then the
 * rest. GetName and GetDescription turn a kind into text.
 */
using System;

[Serializable]
public class InvStat
{
	public enum StatKind
	{
		Strength = 0,
		Constitution = 1,
		Agility = 2,
		Intelligence = 3,
		Damage = 4,
		Crit = 5,
		Armor = 6,
		Health = 7,
		Mana = 8,
		Other = 9,
	}

	public enum ModifierKind
	{
		Added = 0,
		Percent = 1,
	}

	public InvStat.StatKind id;

	public InvStat.ModifierKind modifier;

	public int amount;

	/// <summary>
	/// Key is the enum value, minus 10000 for Damage or 5000 for Armor, plus 1000 if the amount is
	/// negative, plus 100 if Percent. For example, flat Damage 5 gives 4-10000=-9996, percent Armor
	/// gives 6-5000+100=-4894, and Strength -2 gives 0+1000=1000. The offsets are larger than the
	/// enum range, so sign outranks modifier, which outranks kind.
	/// </summary>
	public static int CompareWeapon(InvStat A, InvStat B)
	{
		int num = (int)A.id;
		int num2 = (int)B.id;
		if (A.id == InvStat.StatKind.Damage)
		{
			num -= 10000;
		}
		else if (A.id == InvStat.StatKind.Armor)
		{
			num -= 5000;
		}
		if (B.id == InvStat.StatKind.Damage)
		{
			num2 -= 10000;
		}
		else if (B.id == InvStat.StatKind.Armor)
		{
			num2 -= 5000;
		}
		if (A.amount < 0)
		{
			num += 1000;
		}
		if (B.amount < 0)
		{
			num2 += 1000;
		}
		if (A.modifier == InvStat.ModifierKind.Percent)
		{
			num += 100;
		}
		if (B.modifier == InvStat.ModifierKind.Percent)
		{
			num2 += 100;
		}
		if (num < num2)
		{
			return -1;
		}
		if (num > num2)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Same keys as CompareWeapon with the Armor and Damage offsets swapped, so Armor stats sort
	/// first.
	/// </summary>
	public static int CompareArmor(InvStat A, InvStat B)
	{
		int num = (int)A.id;
		int num2 = (int)B.id;
		if (A.id == InvStat.StatKind.Armor)
		{
			num -= 10000;
		}
		else if (A.id == InvStat.StatKind.Damage)
		{
			num -= 5000;
		}
		if (B.id == InvStat.StatKind.Armor)
		{
			num2 -= 10000;
		}
		else if (B.id == InvStat.StatKind.Damage)
		{
			num2 -= 5000;
		}
		if (A.amount < 0)
		{
			num += 1000;
		}
		if (B.amount < 0)
		{
			num2 += 1000;
		}
		if (A.modifier == InvStat.ModifierKind.Percent)
		{
			num += 100;
		}
		if (B.modifier == InvStat.ModifierKind.Percent)
		{
			num2 += 100;
		}
		if (num < num2)
		{
			return -1;
		}
		if (num > num2)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns the enum member's identifier, such as "Crit".
	/// </summary>
	public static string GetName(InvStat.StatKind stat)
	{
		return stat.ToString();
	}

	public static string GetDescription(InvStat.StatKind stat)
	{
		// Other has no case, so it returns null.
		string result = null;
		switch (stat)
		{
		case InvStat.StatKind.Strength:
			result = "Strength increases melee damage";
			break;
		case InvStat.StatKind.Constitution:
			result = "Constitution increases health";
			break;
		case InvStat.StatKind.Agility:
			result = "Agility increases armor";
			break;
		case InvStat.StatKind.Intelligence:
			result = "Intelligence increases mana";
			break;
		case InvStat.StatKind.Damage:
			result = "Damage adds to the amount of damage done in combat";
			break;
		case InvStat.StatKind.Crit:
			result = "Crit increases the chance of landing a critical strike";
			break;
		case InvStat.StatKind.Armor:
			result = "Armor protects from damage";
			break;
		case InvStat.StatKind.Health:
			result = "Health prolongs life";
			break;
		case InvStat.StatKind.Mana:
			result = "Mana increases the number of spells that can be cast";
			break;
		}
		return result;
	}
}
