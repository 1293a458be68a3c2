/*
 * Keeps a bot idle: each Update cancels its current attack and its movement, so it holds position
 * while this behavior is in use.
 */
using AllEnums;
using System;

[Serializable]
public class BotBehaviorNone : IBotBehavior
{
    protected T_EntityControl bot;

    public BotBehaviorNone()
    {
    }

    public virtual void SetBot(T_EntityControl bot) => this.bot = bot;

    public virtual T_EntityControl GetBot() => bot;

    public virtual BotBehaviorTypeEnum GetBotBehaviorType() => BotBehaviorTypeEnum.None;

    public virtual void Update()
    {
        bot.StopAttacking();
        bot.StopMoving();
    }

    public virtual string GetStateDescription() => " none";
}
