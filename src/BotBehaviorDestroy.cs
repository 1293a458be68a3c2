/*
 * Drives a bot that picks a random entry from its destroyTargets and pursues it until the target's
 * T_Generator reports that it is destroyed. The bot attacks only while a raycast test shows a
 * clear line to the target. Without a target it falls back to the same base-seeking and exploring
 * used by the attack behavior.
 */
using AllEnums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BotBehaviorDestroy : IBotBehavior
{
    protected T_EntityControl bot;
    private GameObject enemyToAttack;
    private bool isAttackMove;
    private float lastAttackMove;
    private bool canSee;
    private float canSeeTimer;

    public BotBehaviorDestroy()
    {
    }

    public virtual void SetBot(T_EntityControl bot) => this.bot = bot;

    public virtual T_EntityControl GetBot() => bot;

    public virtual BotBehaviorTypeEnum GetBotBehaviorType() => BotBehaviorTypeEnum.Destroy;

    /// <summary>
    /// Within this method a target is dropped only when its T_Generator reports destroyed; a target
    /// without that component is replaced only once the reference becomes null. Random.Range with
    /// integers excludes the maximum, so every index from 0 to Count - 1 can be chosen.
    /// </summary>
    private void UpdateEnemyToAttack()
    {
        if (enemyToAttack == null)
        {
            if (bot.destroyTargets.Count > 0)
            {
                enemyToAttack = bot.destroyTargets[UnityEngine.Random.Range(0, bot.destroyTargets.Count)];
            }
        }
        else
        {
            var tgenerator = enemyToAttack.GetComponent<T_Generator>();
            if (tgenerator != null && tgenerator.IsDestroyed())
            {
                enemyToAttack = null;
            }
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
            // The line-of-sight check runs at most about once per second, and canSee keeps its
            // last result in between. It therefore starts false until more than a second of frame
            // time has built up.
            if (canSeeTimer > 1f)
            {
                canSeeTimer = 0;
                canSee = CanSee(bot.gameObject, enemyToAttack);
            } 
            else
            {
                canSeeTimer += Time.deltaTime;
            }

            if (canSee)
            {
                // A visible target makes the bot stand still and shoot.
                if (bot.HasPositionToMove())
                {
                    bot.StopMoving();
                }

                if (bot.GetTargetEnemy() == null || bot.GetTargetEnemy() != enemyToAttack)
                {
                    bot.AttackEnemy(enemyToAttack);
                }
            }
            else if (!bot.HasPositionToMove())
            {
                // When the target isn't visible, the bot plans a path to its position only while
                // idle, so an existing path is not replanned every frame.
                bot.MoveToPosition(enemyToAttack.transform.position, PathFindingTypeEnum.EnergyCost);
            }

            return;
        }

        UpdateHasNoEnemyToAttack();
    }

    public virtual string GetStateDescription() => " eta " + (enemyToAttack != null);

    /// <summary>
    /// The target counts as visible only if a ray toward it hits something on layer 8 or 9 within
    /// the target's distance, while a second ray over the same span hits nothing on layer 23 or 29.
    /// A null target is never visible.
    /// </summary>
    private bool CanSee(GameObject attacker, GameObject target)
    {
        if (target == null)
            return false;

        var attackerLayer = 1 << 8 | 1 << 9;
        var layerMask = 1 << 23 | 1 << 29;

        RaycastHit raycastHit;
        RaycastHit raycastHit2;
        var distance = Vector3.Distance(target.transform.position, attacker.transform.position);
        var direction = target.transform.position - attacker.transform.position;
        return Physics.Raycast(attacker.transform.position, direction, out raycastHit, distance, attackerLayer) && !Physics.Raycast(attacker.transform.position, direction, out raycastHit2, distance, layerMask);
    }
}
