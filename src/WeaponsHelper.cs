/*
 * Looks up fixed settings for each weapon by WeaponState: a repeat flag and a weight for near,
 * middle and far attack ranges, filled in once by the static constructor.
 */
using AllEnums;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class WeaponSetting
{
	public float AttackNear;
	public float AttackMiddle;
	public float AttackFar;
	public bool NeedRepeatAttack;

	public WeaponSetting(float attackNear, float attackMiddle, float attackFar, bool needRepeatAttack){
		AttackNear = attackNear;
		AttackMiddle = attackMiddle;
		AttackFar = attackFar;
		NeedRepeatAttack = needRepeatAttack;
	}
}

public static class WeaponsHelper {

	[NonSerialized]
	private static Hashtable weaponsSettings;
	[NonSerialized]
	private static Hashtable attackRanges;

	static WeaponsHelper () {
		weaponsSettings = new Hashtable();
		weaponsSettings.Add(WeaponState.gatling, new WeaponSetting(1, 1, 0.5f, false));
		weaponsSettings.Add(WeaponState.plasma, new WeaponSetting(1, 1, 0.35f, true));
		weaponsSettings.Add(WeaponState.laser, new WeaponSetting(0, 1, 1, true));
		weaponsSettings.Add(WeaponState.rocket, new WeaponSetting(0, 1, 1, true));
		weaponsSettings.Add(WeaponState.mine, new WeaponSetting(0,0,0, true));
	}

	public static bool NeedRepeatAttack (WeaponState weapon)
	{
		WeaponSetting weaponSettings = (WeaponSetting) weaponsSettings[weapon];
		return weaponSettings.NeedRepeatAttack;
	}

	/// <summary>
	/// Ranges up to 5 count as near, above 5 up to 10 as middle, and above 10 as far. Example:
	/// laser scores 0 at range 3 and 1 at range 12. A weapon not added in the static constructor
	/// gives null from the Hashtable, and reading its field then throws.
	/// </summary>
	public static float GetWeaponPoints (WeaponState weapon, float attackRange) {
		WeaponSetting weaponSettings = (WeaponSetting) weaponsSettings[weapon];
		if(attackRange > 5){
			return (attackRange > 10) ? weaponSettings.AttackFar : weaponSettings.AttackMiddle;
		}
		else{
			return weaponSettings.AttackNear;
		}
	}
}
