/*
 * Tracks one ship's combat tallies for a match and turns them into experience points and a rank.
 * Damage, shots, hits and bonuses build up through the Increase methods during play, while frags
 * and deaths are read live from the ship. GetXP combines them into a match score, and GetXPSum
 * adds the XP that game data held when these stats were created, for the player's own ship only.
 * The static rank helpers map an XP total onto a fixed threshold table that has a matching name
 * table.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStats {
	
	private readonly Ship ship;
	private readonly GamePlayType gamePlayType;
	
	private float damageDone;
	private float damageTaken;
	private int shotsFired;
	private int shotsSuccessHits;
	private int bonusesCollected;

	/// <summary>
	/// XP from game data at construction; it stays 0 in a duel with more than one player ship, so
	/// only match XP counts there.
	/// </summary>
	private int savedXps;

	public PlayerStats(Ship ship, GamePlayType gamePlayType) {
		this.ship = ship;
		this.gamePlayType = gamePlayType;
				
		if(gamePlayType != GamePlayType.Duel || ship.GetTerrain().player_ships.Count <= 1) {
			savedXps = ship.GetMenu().GetGameData().XpPoints;		
		}
	}

	//Методы для получения статистики корабля игрока
	[System.NonSerialized]private static float[]  rankBounds = new float[] { 0, 2000, 5000, 10000, 20000, 50000, 
			100000, 200000, 350000, 600000, 1200000, 2000000 };
	
	/// <summary>
	/// Holds 12 names, one for each of the 12 entries in rankBounds; rankNames[i] is the rank
	/// reached once XP is at or above rankBounds[i].
	/// </summary>
	[System.NonSerialized]private static string[]  rankNames = new string[]{ "PRIVATE", "PRIVATE FIRST CLASS",  "SPECIALIST", "CORPORAL", "SERGEANT", 
			"MASTER SERGEANT", "SECOND LIEUTENANT", "FIRST LIEUTENANT", "CAPTAIN", "MAJOR", "LIEUTENANT COLONEL", "COLONEL" };
	
	public virtual float GetDamageDone() {
		return damageDone;
	}
	
	public virtual float GetDamageTaken() {
		return damageTaken;
	}
	
	//Сколько есть попаданий  из выстрелов
	public virtual float GetAccuracy() {
		// Hits divided by shots fired, or 0 when nothing was fired; for example, 3 hits from 4
		// shots gives 0.75.
		return shotsFired <= 0 ? 0 : float.Parse(shotsSuccessHits.ToString()) / float.Parse(shotsFired.ToString());
	}
	
	public virtual int GetFrags() {
		return ship.GetFrags();
	}
	
	public virtual int GetDeaths() {
		return ship.GetDeaths();
	}

	public virtual int GetBonusesCollected() {
		return bonusesCollected;
	}

	//Сколько XP набрали за этот матч
	public virtual int GetXP() {
		// Example: 300 done, 100 taken, accuracy 0.5, 2 frags, 1 death and 3 bonuses give 300 -
		// 100 + 5 + 500 + 90 = 795; the int cast drops any fraction.
		int xp = (int)(
			damageDone - 
			damageTaken + 
			GetAccuracy() * 10 + 
			(GetFrags() - GetDeaths()) * 500 +
			bonusesCollected * 30);

		// A match where damage taken and deaths outweigh everything else scores 0 rather than a
		// negative value.
		return Mathf.Max(0, xp); 
	}
	
	//Сколько всего XP после матча
	public virtual int GetXPSum()	{
		// Ships other than the player's own report only this match's XP.
		if(!ship.myShip) return GetXP();
		return savedXps + GetXP();
	}

	//Увеличить урон, который нанес корабль (+ xp)
	public virtual void IncreaseDamageDone(float damageAmount) {
		// Abs makes a negative amount count the same as a positive one.
		damageDone += Mathf.Abs(damageAmount);
	}

	//Увеличить урон, который корабль получил (- xp)
	public virtual void IncreaseDamageTaken(float damageTaken) {
		this.damageTaken += Mathf.Abs(damageTaken);
	}

	//Увеличить количество выстреных снарядов
	public virtual void IncreaseShotsFired(int shotsFired) {
		this.shotsFired += Mathf.Abs(shotsFired);
	}

	//Увеличить количество попаданий выстрелов в цель 
	public virtual void IncreaseShotsSuccessHits() {
		shotsSuccessHits++;
	}	

	public virtual void IncreaseBonusesCollected() {
		bonusesCollected++;
	}
	
	//Получить текущий ранг игрока
	public virtual int GetRank() {
		int xpSum = GetXPSum();
		
		return GetRank(xpSum);
	}

	/// <summary>
	/// Returns the index of the last bound not above the total; for example, 7000 stops at 10000
	/// (index 3) and returns 2. A negative total returns -1, which GetRankName clamps to 0.
	/// </summary>
	public static int GetRank(int xpPoints) {
		int i = 0;
		for (; i < rankBounds.Length; i++) {
			if(rankBounds[i] > xpPoints) {
				return i - 1;
			}
		}

		// Totals at or above the top bound of 2000000 get the last rank, 11.
		return rankBounds.Length - 1;
	}

	//проентаж до следующего звания
	public static float GetRankProgress(int xpPoints) {
		int i = 0;
		for (; i < rankBounds.Length; i++) {
			if(xpPoints < rankBounds[i]) {
				// Fraction of the way from the current bound to the next; for example, 7000 gives
				// (7000 - 5000) / (10000 - 5000) = 0.4.
				return (1f * xpPoints - rankBounds[i - 1]) / (rankBounds[i] - rankBounds[i - 1]);
			}
		}
		
		// At or above the top bound there is no next rank, so progress is full.
		return 1;
	}
	
	public static string GetRankName(int rank) {
		// Out-of-range ranks map to the first or last name instead of indexing past the array.
		rank = Mathf.Clamp(rank, 0, rankNames.Length - 1);
		return rankNames[rank];
	}
	
	public virtual float[] GetRankBounds() {
		// Hands out the shared static array itself, so any change a caller makes alters rank
		// lookups everywhere.
		return rankBounds;
	}
}
