/*
 * Maps each bot state to a behavior type and builds a new behavior object from that mapping.
 * Adding the same state again overwrites its earlier type.
 */
using AllEnums;
using System;
using System.Collections;

[Serializable]
public class BotTemplate
{
    public BotConfiguration BotConfiguration;
    private Hashtable botBehaviors;

    public BotTemplate(BotConfiguration configuration)
    {
        BotConfiguration = configuration;
        botBehaviors = new Hashtable();
    }

    public virtual void AddBotBehavior(BotStateEnum state, BotBehaviorTypeEnum botBehaviorType) => botBehaviors[state] = botBehaviorType;

    /// <summary>
    /// A state that was never added yields null from the Hashtable, and unboxing null to the enum
    /// throws, so callers must add every state they ask for.
    /// </summary>
    public virtual BotBehaviorTypeEnum GetBotBehaviorType(BotStateEnum state) => (BotBehaviorTypeEnum)botBehaviors[state];

    /// <summary>
    /// Each call returns a new instance, so the behavior's fields start fresh. A type with no
    /// branch below returns null.
    /// </summary>
    public virtual IBotBehavior GetBotBehavior(BotStateEnum state)
    {
        var t = (BotBehaviorTypeEnum)botBehaviors[state];
        IBotBehavior b = null;
        if (t == BotBehaviorTypeEnum.FindItems)
        {
            b = new BotBehaviorFindItem();
        }
        else if (t == BotBehaviorTypeEnum.Attack)
        {
            b = new BotBehaviorAttack();
        }
        else if (t == BotBehaviorTypeEnum.Retreat)
        {
            b = new BotBehaviorRetreat();
        }
        else if (t == BotBehaviorTypeEnum.None)
        {
            b = new BotBehaviorNone();
        }
        else if (t == BotBehaviorTypeEnum.Destroy)
        {
            b = new BotBehaviorDestroy();
        }

        return b;
    }
}
