/// <summary>
/// Internal serializable enum of three firing states: Firing, WeaponSwitching and Idle.
/// </summary>
[System.Serializable]
internal enum FireStateEnum
{
	Firing,
	WeaponSwitching,
	Idle
}
