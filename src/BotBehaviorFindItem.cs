/*
 * Drives a bot that collects items. Each Update stops firing and sends the bot to the nearest
 * detected item, keeping that item as its goal until the bot stops moving; then it picks again.
 * With nothing detected, the bot explores, or returns to base when its energy is low and it is
 * outside the base.
 */
using AllEnums;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BotBehaviorFindItem : IBotBehavior
{
    protected T_EntityControl bot;
    private T_Items itemToFind;

    public BotBehaviorFindItem()
    {
    }

    public virtual void SetBot(T_EntityControl bot) => this.bot = bot;

    public virtual T_EntityControl GetBot() => bot;

    public virtual BotBehaviorTypeEnum GetBotBehaviorType() => BotBehaviorTypeEnum.FindItems;

    private void GoToItem(T_Items item)
    {
        // Bots with aggression above 0.5 take the fastest route. Others route around a 10-unit
        // area, also given the value 50, around each enemy in visible range, placed on the ground
        // plane using x and z.
        if (bot.GetBotConfig().Aggression > 0.5f)
        {
            bot.MoveToPosition(item.transform.position, PathFindingTypeEnum.TimeCost);
        }
        else
        {
            var prohibitedAreas = new System.Collections.Generic.List<ProhibitedArea>();
            var enemies = bot.GetEnemiesInVisibleRange();
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(enemies);
            while (enumerator.MoveNext())
            {
                var gameObject = (GameObject)enumerator.Current;
                prohibitedAreas.Add(new ProhibitedArea(new Vector2(gameObject.transform.position.x, gameObject.transform.position.z), 10f, 50));
                UnityRuntimeServices.Update(enumerator, gameObject);
            }

            bot.MoveToPosition(item.transform.position, PathFindingTypeEnum.TimeCost, prohibitedAreas);
        }

        if (bot.HasPositionToMove())
        {
            itemToFind = item;
            return;
        }

        // When no path was produced, the item goes to MarkItemAsNonWalkable and the bot explores
        // instead. itemToFind stays null, so the next Update searches again.
        bot.GetItemsDetector().MarkItemAsNonWalkable(item);
        bot.Explore();
    }

    private void Exploring()
    {
        if (!bot.HasPositionToMove())
        {
            // Energy below half outside the base sends the bot home instead of exploring.
            if (bot.IsInBase() || bot.GetEnergyLevel() >= 0.5f)
            {
                bot.Explore();
                return;
            }

            var vector = bot.GetBotBase().centerPoint.position;
            bot.MoveToPosition(vector, PathFindingTypeEnum.EnergyCost);
        }
    }

    public virtual void Update()
    {
        bot.StopAttacking();
        if (itemToFind == null)
        {
            var nearestItem = bot.GetItemsDetector().GetNearestItem();
            if (nearestItem != null)
            {
                GoToItem(nearestItem);
                return;
            }

            Exploring();
            return;
        }

        if (!bot.HasPositionToMove())
        {
            itemToFind = null;
        }
    }

    public virtual string GetStateDescription() => " goToItem " + (itemToFind != null);
}
