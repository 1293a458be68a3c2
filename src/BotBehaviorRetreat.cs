/*
 * Drives a bot falling back to its base. Each Update plans a route home that avoids enemies in
 * visible range, and meanwhile fires at nearby enemies. If only a route that is not NoDrill was
 * found, it instead shoots enemies ahead and drops mines behind it. Fields track whether a route
 * home is active, the timing and count of mine drops, and flags that GetStateDescription reports.
 * enemyFront and enemyBehind are cleared at the start of each Update, so they describe only the
 * latest frame.
 */
using AllEnums;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BotBehaviorRetreat : IBotBehavior
{
    private readonly int dropMinesCountWhenAttacked;
    private readonly float dropMineInterval;
    private readonly float attackDistance;
    private readonly float attackAngle;
    protected T_EntityControl bot;
    private bool isGoingToBase;
    private float lastMineDropped;
    private int minesDroppedCount;
    private bool enemyBehind;
    private bool enemyFront;
    private bool needDrilling;

    public BotBehaviorRetreat()
    {
        dropMinesCountWhenAttacked = 3;
        dropMineInterval = 0.5f;
        attackDistance = 7f;
        attackAngle = 30f;
    }

    public virtual void SetBot(T_EntityControl bot) => this.bot = bot;

    public virtual T_EntityControl GetBot() => bot;

    public virtual BotBehaviorTypeEnum GetBotBehaviorType() => BotBehaviorTypeEnum.Retreat;

    /// <summary>
    /// Each enemy in visible range becomes a 10-unit prohibited area at its x/z position.
    /// isGoingToBase is set only when GoToBase reports success, so a failed plan is tried again on
    /// the next Update.
    /// </summary>
    private void RetreatToBase(PathFindingTypeEnum pathFindingType)
    {
        var position = bot.GetBotBase().centerPoint.position;
        var prohibitedAreas = new System.Collections.Generic.List<ProhibitedArea>();
        var enemies = bot.GetEnemiesInVisibleRange();
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(enemies);
        while (enumerator.MoveNext())
        {
            var gameObject = (GameObject)enumerator.Current;
            prohibitedAreas.Add(new ProhibitedArea(new Vector2(gameObject.transform.position.x, gameObject.transform.position.z), 10f, 50));
            UnityRuntimeServices.Update(enumerator, gameObject);
        }

        if (bot.GoToBase(pathFindingType, prohibitedAreas))
        {
            isGoingToBase = true;
        }
    }

    private void Attack()
    {
        if (bot.GetTargetEnemy() == null)
        {
            var nearestEnemy = bot.GetNearestEnemy();
            // Fires only at the nearest enemy within twice attackDistance (14 units), and only
            // when no target is already held.
            if (Vector3.Distance(nearestEnemy.transform.position, bot.transform.position) <= attackDistance * 2f)
            {
                bot.AttackEnemy(nearestEnemy);
            }
        }
    }

    /// <summary>
    /// An enemy in the forward cone is shot. Otherwise any current target is dropped. Only when
    /// there is no target and an enemy sits in the rear cone does a bot above difficulty 0 drop a
    /// mine, and then only if CanDropMine allows it.
    /// </summary>
    private void DefendAttack()
    {
        var difficulty = bot.GetShip().GetDifficulty();
        var enemyToAttack = GetEnemyToAttack(true);
        if (enemyToAttack != null)
        {
            enemyFront = true;
            if (bot.GetTargetEnemy() == null || bot.GetTargetEnemy() != enemyToAttack)
            {
                bot.AttackEnemy(enemyToAttack);
            }
        }
        else
        {
            if (bot.GetTargetEnemy() != null)
            {
                bot.StopAttacking();
            }
            else if (GetEnemyToAttack(false) != null && difficulty > 0)
            {
                enemyBehind = true;
                if (CanDropMine())
                {
                    bot.GetWeapons().MineDrop();
                    lastMineDropped = Time.fixedTime;
                    minesDroppedCount++;
                }
            }
        }
    }

    public virtual void Update()
    {
        enemyFront = false;
        enemyBehind = false;
        if (bot.SeeEnemy())
        {
            if (bot.IsInBase())
            {
                Attack();
            }
            else
            {
                // NoDrill is tried first. Only if it produces no movement does the bot fall back
                // to the energy-cost route and mark the trip as needing drilling.
                if (!isGoingToBase)
                {
                    RetreatToBase(PathFindingTypeEnum.NoDrill);
                    needDrilling = false;
                    if (!bot.HasPositionToMove())
                    {
                        RetreatToBase(PathFindingTypeEnum.EnergyCost);
                        needDrilling = true;
                    }
                }

                if (needDrilling)
                {
                    DefendAttack();
                }
                else
                {
                    Attack();
                }
            }
        }
        else
        {
            // With no enemy in sight the attack is over, so the next one may drop its mines again.
            minesDroppedCount = 0;
            if (!isGoingToBase && !bot.IsInBase())
            {
                RetreatToBase(PathFindingTypeEnum.EnergyCost);
                needDrilling = true;
            }

            if (bot.GetTargetEnemy() != null)
            {
                bot.StopAttacking();
            }
        }

        // Arriving, or a failed plan, clears isGoingToBase, so the next sighting plans a fresh
        // route home.
        if (!bot.HasPositionToMove())
        {
            isGoingToBase = false;
        }
    }

    /// <summary>
    /// Returns the first seen enemy, in list order, that is within 30 degrees of the bot's facing
    /// (or of its reverse when forward is false). It must also be within 14 units ahead or 7 units
    /// behind.
    /// </summary>
    private GameObject GetEnemyToAttack(bool forward)
    {
        var sign = (!forward) ? -1 : 1;
        var list = bot.GetSeeEnemies();
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(list);
        while (enumerator.MoveNext())
        {
            var gameObject = (GameObject)enumerator.Current;
            var angle = Vector3.Angle(
                sign * bot.transform.forward,
                gameObject.transform.position - bot.transform.position);
            UnityRuntimeServices.Update(enumerator, gameObject);
            var distance = Vector3.Distance(gameObject.transform.position, bot.transform.position);
            UnityRuntimeServices.Update(enumerator, gameObject);
            if (Mathf.Abs(angle) < attackAngle && distance < attackDistance * ((!forward) ? 1f : 2f))
            {
                return gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// A mine needs ammo, the mine weapon, at least 0.5 seconds of fixed time since the last drop,
    /// and fewer than 3 drops since enemies were last out of sight. One encounter therefore yields
    /// at most three mines.
    /// </summary>
    private bool CanDropMine() => bot.GetWeapons().GetAmmo("mine") > 0 && bot.GetWeapons().HasWeapon(WeaponState.mine) && Time.fixedTime - lastMineDropped >= dropMineInterval && minesDroppedCount < dropMinesCountWhenAttacked;

    public virtual string GetStateDescription()
    {
        var result = string.Empty;
        if (isGoingToBase)
        {
            result += " gtb";
        }

        if (enemyFront)
        {
            result += " ef";
        }

        if (enemyBehind)
        {
            result += " eb";
        }

        return result;
    }
}
