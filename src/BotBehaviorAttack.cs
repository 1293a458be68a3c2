/*
 * Runs a bot's attack mode on each Update. It picks a target, preferring enemies the bot sees over
 * ones that are only within visible range, then fights or chases it; with no target it heads for
 * known enemy bases or explores. The target, the attack-move flag and the time of the last attack
 * move persist in fields between calls. SetBot must be called first, because every step reads the
 * bot.
 */
using AllEnums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BotBehaviorAttack : IBotBehavior
{
    protected T_EntityControl bot;
    private GameObject enemyToAttack;
    private bool isAttackMove;
    private float lastAttackMove;

    public BotBehaviorAttack()
    {
    }

    public virtual void SetBot(T_EntityControl bot) => this.bot = bot;

    public virtual T_EntityControl GetBot() => bot;

    public virtual BotBehaviorTypeEnum GetBotBehaviorType() => BotBehaviorTypeEnum.Attack;

    private void UpdateEnemyToAttack()
    {
        if (enemyToAttack == null)
        {
            if (bot.GetSeeEnemies().Count > 0)
            {
                enemyToAttack = GetBestTargetFromEnemies(bot.GetSeeEnemies());
                return;
            }

            if (bot.GetEnemiesInVisibleRange().Count > 0)
            {
                enemyToAttack = GetBestTargetFromEnemies(bot.GetEnemiesInVisibleRange());
            }
        }
        else if (!bot.GetSeeEnemies().Contains(enemyToAttack))
        {
            if (bot.GetSeeEnemies().Count > 0)
            {
                enemyToAttack = GetBestTargetFromEnemies(bot.GetSeeEnemies());
    
                return;
            }

            // A target that leaves sight but stays in visible range is kept; otherwise the nearest
            // in-range enemy replaces it, or null when that list is empty.
            if (!bot.GetEnemiesInVisibleRange().Contains(enemyToAttack))
            {
                enemyToAttack = GetBestTargetFromEnemies(bot.GetEnemiesInVisibleRange());
            }
        }
    }

    /// <summary>
    /// Compares squared distances, which rank the same as real distances without a square root. The
    /// first of equally near enemies wins and an empty list gives null. Because the minimum starts
    /// at 9999, an enemy about 100 units away or farther is never picked.
    /// </summary>
    private GameObject GetBestTargetFromEnemies(List<GameObject> enemies)
    {
        GameObject result = null;
        if (enemies.Count > 0)
        {
            var minDistance = 9999f;
            IEnumerator enumerator =
                UnityRuntimeServices.GetEnumerator(enemies);
            while (enumerator.MoveNext())
            {
                var gameObject = (GameObject)enumerator.Current;
                float distance = (gameObject.transform.position - bot.transform.position)
                    .sqrMagnitude;
                UnityRuntimeServices.Update(enumerator, gameObject);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = gameObject;
                    UnityRuntimeServices.Update(enumerator, gameObject);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A seen target stops ordinary movement but not an attack move, and then the bot locks on. An
    /// unseen target is chased when the bot is idle, unless the target is within 5 units of the
    /// centre of the bot's own base, in which case the bot goes home instead.
    /// </summary>
    private void UpdateHasEnemyToAttack()
    {
        if (bot.GetSeeEnemies().Contains(enemyToAttack))
        {
            if (bot.HasPositionToMove() && !isAttackMove)
            {
                bot.StopMoving();
            }

            if (!bot.HasPositionToMove() && CanDoAttackMove())
            {
                // AttackMove's return value decides whether the new movement counts as an attack
                // move, which the stop check above then leaves running.
                isAttackMove = bot.AttackMove();
                lastAttackMove = Time.fixedTime;
            }

            if (bot.GetTargetEnemy() == null || bot.GetTargetEnemy() != enemyToAttack)
            {
                bot.AttackEnemy(enemyToAttack);
            }

            return;
        }

        if (bot.GetTargetEnemy() != null)
        {
            bot.StopAttacking();
        }

        if (!bot.HasPositionToMove())
        {
            if (Vector3.Distance(enemyToAttack.transform.position, bot.GetBotBase().centerPoint.position) > 5f)
            {
                bot.MoveToPosition(enemyToAttack.transform.position, PathFindingTypeEnum.EnergyCost);
                if (!bot.HasPositionToMove())
                {
                    bot.Explore();
                }
            }
            else
            {
                bot.GoToBase(PathFindingTypeEnum.EnergyCost);
            }

            // Movement issued here is ordinary, so a later sighting may stop it.
            isAttackMove = false;
        }
    }

    private void UpdateHasNoEnemyToAttack()
    {
        if (bot.GetTargetEnemy() != null)
        {
            bot.StopAttacking();
        }

        if (!bot.HasPositionToMove())
        {
            if (bot.GetFoundedBases().Count > 0)
            {
                IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(bot.GetFoundedBases());
                while (enumerator.MoveNext())
                {
                    var enemyBase = (T_Recharging)enumerator.Current;
                    if (!enemyBase.GetHomeShipComponent().IsDestroyed())
                    {
                        bot.MoveToPosition(enemyBase.centerPoint.position, PathFindingTypeEnum.EnergyCost);
                        break;
                    }
                }

                if (!bot.HasPositionToMove())
                {
                    bot.Explore();
                }
            }
            else if (bot.GetEnemyBases().Count > 0)
            {
                var attackerDifficulty = bot.GetShip().GetDifficulty();
                var position = bot.GetEnemyBases()[0].centerPoint.position;
                var vector = position - bot.transform.position;
                // The exploration centre lies part of the way to the first enemy base: a quarter
                // of the way at difficulty 0, half at 1 and all the way at 2. The other two
                // arguments fall from 5 and 10 at difficulty 0 to 3 and 6 at difficulty 2.
                bot.Explore(
                    bot.transform.position + vector / Mathf.Pow(2f, 2 - attackerDifficulty),
                    5f - attackerDifficulty,
                    10f - attackerDifficulty * 2);
            }
            else
            {
                bot.Explore();
            }

            isAttackMove = false;
        }
    }

    public virtual void Update()
    {
        UpdateEnemyToAttack();
        if (enemyToAttack != null)
        {
            UpdateHasEnemyToAttack();
            return;
        }

        UpdateHasNoEnemyToAttack();
    }

    private bool CanDoAttackMove()
    {
        // The interval is re-rolled on each call with up to a second of jitter either way, so an
        // AttackMoveInterval of 2 allows a move after 1 to 3 seconds of fixed time.
        var interval = bot.GetAttackSettings().AttackMoveInterval + UnityEngine.Random.Range(-1f, 1f);
        return Time.fixedTime - lastAttackMove >= interval;
    }

    public virtual string GetStateDescription() => " eta " + (enemyToAttack != null);
}
