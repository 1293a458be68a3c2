/*
 * Contract for a bot behaviour bound to a T_EntityControl, updated per call, reporting its type
 * and a state description.
 */
using AllEnums;
using UnityEngine;

public interface IBotBehavior
{
    void SetBot(T_EntityControl bot);

    T_EntityControl GetBot();

    void Update();

    BotBehaviorTypeEnum GetBotBehaviorType();

    string GetStateDescription();
}
