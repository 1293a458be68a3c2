/*
 * Turns an integer difficulty into a bot's combat timing. GetAttackSettings adds some randomness
 * and passes the results to the constructor, which stores them in public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackSettings
{
    public float EnemyMovePredicate;
    public float ShotInterval;
    public float AttackMoveInterval;

    public AttackSettings(
        float enemyMovePredicate,
        int shotsPerSec,
        float attackMoveInterval)
    {
        EnemyMovePredicate = enemyMovePredicate;
        // Halves the period of one shot, so 4 shots per second gives 1 / 4 / 2 = 0.125 seconds.
        ShotInterval = 1f / shotsPerSec / 2f;
        AttackMoveInterval = attackMoveInterval;
    }

    public static AttackSettings GetAttackSettings(int difficulty)
    {
        var enemyMovePredicate = difficulty * 1f / 3f + UnityEngine.Random.Range(0f, 0.33333334f);
        var shotsPerSec = difficulty * 2 + 2 + ((UnityEngine.Random.value > 0.5f) ? 1 : 0);
        // Difficulty 0 gives 4 seconds between attack moves, 1 gives 2 and 2 gives 1.
        var attackMoveInterval = Mathf.Pow(2f, 2f - difficulty);
        return new AttackSettings(
            enemyMovePredicate,
            shotsPerSec,
            attackMoveInterval);
    }
}
