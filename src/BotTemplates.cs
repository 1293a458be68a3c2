/*
 * Builds one bot template for each of five bot types and hands them out by type. The static
 * constructor runs once, before the class is first used. For each type it rolls a fresh table of
 * weapon preferences and three configuration numbers within ranges set for that type. It then
 * wraps them in a BotTemplate and maps the same eight bot states to behaviors. GetBotTemplate only
 * reads the resulting table, so every request for a type sees the values rolled in that single
 * run.
 */
using System.Collections;
using BotTypeEnum = AllEnums.BotTypeEnum;
using BotBehaviorTypeEnum = AllEnums.BotBehaviorTypeEnum;
using BotStateEnum = AllEnums.BotStateEnum;
using WeaponState = AllEnums.WeaponState;

public static class BotTemplates
{
    /// <summary>
    /// Keys are BotTypeEnum values and values are BotTemplate objects; the table is written only by
    /// the static constructor below.
    /// </summary>
    [System.NonSerialized]
    static Hashtable templates = new Hashtable();

    /// <summary>
    /// Hashtable.Add throws on a key it already holds, so each bot type can be added only once; a
    /// second Add for a type would make the type initializer fail on first use.
    /// </summary>
    static BotTemplates() {
        // Each template builds its own table instead of sharing one, so the five weapons are
        // rolled independently for every type, each as a whole number from 1 to 5.
        Hashtable weaponsPreferencesAggressor = new Hashtable();
		weaponsPreferencesAggressor.Add(AllEnums.WeaponState.gatling, GetRandomWeaponPreference());
		weaponsPreferencesAggressor.Add(AllEnums.WeaponState.rocket, GetRandomWeaponPreference());
		weaponsPreferencesAggressor.Add(AllEnums.WeaponState.mine, GetRandomWeaponPreference());
		weaponsPreferencesAggressor.Add(AllEnums.WeaponState.laser, GetRandomWeaponPreference());
		weaponsPreferencesAggressor.Add(AllEnums.WeaponState.plasma, GetRandomWeaponPreference());

		// These three numbers are rolled once here and stay fixed for the template; for this type
		// they fall in 0–0.2, 0.1–0.3 and 0.8–1.0, and Unity's float Range can return either end.
		BotConfiguration botConfigurationAggressor = new BotConfiguration(
			weaponsPreferencesAggressor, 
			UnityEngine.Random.Range(0, 0.2f), 
			UnityEngine.Random.Range(0.1f, 0.3f), 
			UnityEngine.Random.Range(0.8f, 1.0f)
		);
		BotTemplate botTemplateAggressor = new BotTemplate(botConfigurationAggressor);
        // This type answers Idle and even LowHealth with Attack, and only switches to Retreat on
        // LowEnergy and to FindItems on NoAmmo.
        botTemplateAggressor.AddBotBehavior(BotStateEnum.Idle, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.Strong, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.EnemyInVisibleRange, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.SeeEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.AttackedByEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.NoAmmo, BotBehaviorTypeEnum.FindItems);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.LowHealth, BotBehaviorTypeEnum.Attack);
		botTemplateAggressor.AddBotBehavior(BotStateEnum.LowEnergy, BotBehaviorTypeEnum.Retreat);
		// Registered under the enum value itself, so GetBotTemplate(BotTypeEnum.Aggressor) looks
		// up exactly this template.
		templates.Add(BotTypeEnum.Aggressor, botTemplateAggressor);

        Hashtable weaponsPreferences = new Hashtable();
		weaponsPreferences.Add(AllEnums.WeaponState.gatling, GetRandomWeaponPreference());
		weaponsPreferences.Add(AllEnums.WeaponState.rocket, GetRandomWeaponPreference());
		weaponsPreferences.Add(AllEnums.WeaponState.mine, GetRandomWeaponPreference());
		weaponsPreferences.Add(AllEnums.WeaponState.laser, GetRandomWeaponPreference());
		weaponsPreferences.Add(AllEnums.WeaponState.plasma, GetRandomWeaponPreference());

		BotConfiguration botConfiguration = new BotConfiguration(
			weaponsPreferences, 
			UnityEngine.Random.Range(0.15f, 0.35f), 
			UnityEngine.Random.Range(0.2f, 0.4f), 
			UnityEngine.Random.Range(0.5f, 0.9f)
		);
		BotTemplate botTemplate = new BotTemplate(botConfiguration);
        // Rolled in 0.15–0.35, 0.2–0.4 and 0.5–0.9; unlike Aggressor, this type looks for items
        // when idle and retreats on LowHealth as well as LowEnergy.
        botTemplate.AddBotBehavior(BotStateEnum.Idle, BotBehaviorTypeEnum.FindItems);
		botTemplate.AddBotBehavior(BotStateEnum.Strong, BotBehaviorTypeEnum.Attack);
		botTemplate.AddBotBehavior(BotStateEnum.EnemyInVisibleRange, BotBehaviorTypeEnum.Attack);
		botTemplate.AddBotBehavior(BotStateEnum.SeeEnemy, BotBehaviorTypeEnum.Attack);
		botTemplate.AddBotBehavior(BotStateEnum.AttackedByEnemy, BotBehaviorTypeEnum.Attack);
		botTemplate.AddBotBehavior(BotStateEnum.NoAmmo, BotBehaviorTypeEnum.FindItems);
		botTemplate.AddBotBehavior(BotStateEnum.LowHealth, BotBehaviorTypeEnum.Retreat);
		botTemplate.AddBotBehavior(BotStateEnum.LowEnergy, BotBehaviorTypeEnum.Retreat);
		templates.Add(BotTypeEnum.Normal, botTemplate);

        Hashtable weaponsPreferencesDefender = new Hashtable();
		weaponsPreferencesDefender.Add(AllEnums.WeaponState.gatling, GetRandomWeaponPreference());
		weaponsPreferencesDefender.Add(AllEnums.WeaponState.rocket, GetRandomWeaponPreference());
		weaponsPreferencesDefender.Add(AllEnums.WeaponState.mine, GetRandomWeaponPreference());
		weaponsPreferencesDefender.Add(AllEnums.WeaponState.laser, GetRandomWeaponPreference());
		weaponsPreferencesDefender.Add(AllEnums.WeaponState.plasma, GetRandomWeaponPreference());

		// The ranges reverse Aggressor's pattern: the first is high (0.6–0.8) and the third low
		// (0–0.2).
		BotConfiguration botConfigurationDefender = new BotConfiguration(
			weaponsPreferencesDefender, 
			UnityEngine.Random.Range(0.6f, 0.8f), 
			UnityEngine.Random.Range(0.4f, 0.6f), 
			UnityEngine.Random.Range(0, 0.2f)
		);
		BotTemplate botTemplateDefender = new BotTemplate(botConfigurationDefender);
        // Keeps to FindItems while Idle or Strong and attacks only once an enemy is in range, seen
        // or attacking.
        botTemplateDefender.AddBotBehavior(BotStateEnum.Idle, BotBehaviorTypeEnum.FindItems);
		botTemplateDefender.AddBotBehavior(BotStateEnum.Strong, BotBehaviorTypeEnum.FindItems);
		botTemplateDefender.AddBotBehavior(BotStateEnum.EnemyInVisibleRange, BotBehaviorTypeEnum.Attack);
		botTemplateDefender.AddBotBehavior(BotStateEnum.SeeEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateDefender.AddBotBehavior(BotStateEnum.AttackedByEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateDefender.AddBotBehavior(BotStateEnum.NoAmmo, BotBehaviorTypeEnum.FindItems);
		botTemplateDefender.AddBotBehavior(BotStateEnum.LowHealth, BotBehaviorTypeEnum.Retreat);
		botTemplateDefender.AddBotBehavior(BotStateEnum.LowEnergy, BotBehaviorTypeEnum.Retreat);
		templates.Add(BotTypeEnum.Defender, botTemplateDefender);

        Hashtable weaponsPreferencesDestroyer = new Hashtable();
		weaponsPreferencesDestroyer.Add(AllEnums.WeaponState.gatling, GetRandomWeaponPreference());
		weaponsPreferencesDestroyer.Add(AllEnums.WeaponState.rocket, GetRandomWeaponPreference());
		weaponsPreferencesDestroyer.Add(AllEnums.WeaponState.mine, GetRandomWeaponPreference());
		weaponsPreferencesDestroyer.Add(AllEnums.WeaponState.laser, GetRandomWeaponPreference());
		weaponsPreferencesDestroyer.Add(AllEnums.WeaponState.plasma, GetRandomWeaponPreference());

		// Random.Range(0f, 0f) always yields 0, so the first two numbers are fixed at zero for
		// this type and only the third is rolled, in 0.8–1.0.
		BotConfiguration botConfigurationDestroyer = new BotConfiguration(
			weaponsPreferencesDestroyer, 
			UnityEngine.Random.Range(0f, 0f), 
			UnityEngine.Random.Range(0f, 0f), 
			UnityEngine.Random.Range(0.8f, 1.0f)
		);
		BotTemplate botTemplateDestroyer = new BotTemplate(botConfigurationDestroyer);
        // Six of the eight states lead to Destroy; only AttackedByEnemy leads to Attack and NoAmmo
        // to FindItems.
        botTemplateDestroyer.AddBotBehavior(BotStateEnum.Idle, BotBehaviorTypeEnum.Destroy);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.Strong, BotBehaviorTypeEnum.Destroy);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.EnemyInVisibleRange, BotBehaviorTypeEnum.Destroy);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.SeeEnemy, BotBehaviorTypeEnum.Destroy);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.AttackedByEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.NoAmmo, BotBehaviorTypeEnum.FindItems);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.LowHealth, BotBehaviorTypeEnum.Destroy);
		botTemplateDestroyer.AddBotBehavior(BotStateEnum.LowEnergy, BotBehaviorTypeEnum.Destroy);
		templates.Add(BotTypeEnum.Destroyer, botTemplateDestroyer);

        Hashtable weaponsPreferencesItemsFinder = new Hashtable();
		weaponsPreferencesItemsFinder.Add(AllEnums.WeaponState.gatling, GetRandomWeaponPreference());
		weaponsPreferencesItemsFinder.Add(AllEnums.WeaponState.rocket, GetRandomWeaponPreference());
		weaponsPreferencesItemsFinder.Add(AllEnums.WeaponState.mine, GetRandomWeaponPreference());
		weaponsPreferencesItemsFinder.Add(AllEnums.WeaponState.laser, GetRandomWeaponPreference());
		weaponsPreferencesItemsFinder.Add(AllEnums.WeaponState.plasma, GetRandomWeaponPreference());

		BotConfiguration botConfigurationItemsFinder = new BotConfiguration(
			weaponsPreferencesItemsFinder, 
			UnityEngine.Random.Range(0.15f, 0.35f), 
			UnityEngine.Random.Range(0.15f, 0.35f), 
			UnityEngine.Random.Range(0.2f, 0.45f)
		);
		BotTemplate botTemplateItemsFinder = new BotTemplate(botConfigurationItemsFinder);
        botTemplateItemsFinder.AddBotBehavior(BotStateEnum.Idle, BotBehaviorTypeEnum.FindItems);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.Strong, BotBehaviorTypeEnum.FindItems);
		// Keeps looking for items even with an enemy in visible range, attacking only once it sees
		// one or is attacked.
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.EnemyInVisibleRange, BotBehaviorTypeEnum.FindItems);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.SeeEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.AttackedByEnemy, BotBehaviorTypeEnum.Attack);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.NoAmmo, BotBehaviorTypeEnum.FindItems);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.LowHealth, BotBehaviorTypeEnum.Retreat);
		botTemplateItemsFinder.AddBotBehavior(BotStateEnum.LowEnergy, BotBehaviorTypeEnum.Retreat);
		templates.Add(BotTypeEnum.ItemsFinder, botTemplateItemsFinder);
    }
	
	private static int GetRandomWeaponPreference() {
		// The float Range lies in [1.0, 5.99] and FloorToInt maps it to 1–5: 1.0 gives 1, 3.7
		// gives 3, 5.99 gives 5. Keeping the upper bound below 6 means 6 never appears.
		return UnityEngine.Mathf.FloorToInt(UnityEngine.Random.Range(1.0f, 5.99f));
	}

    /// <summary>
    /// The first call triggers the static constructor, so all five templates and their random
    /// values are fixed from then on; later calls only look the type up.
    /// </summary>
    public static BotTemplate GetBotTemplate(BotTypeEnum botType) {
        return (BotTemplate)templates[botType];
    }
}
