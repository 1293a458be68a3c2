/*
 * Serializable enum of eight bot conditions, explicitly numbered from one to eight.
 */
using System;
namespace AllEnums;

[Serializable]
public enum BotStateEnum
{
    Idle = 1,
    Strong = 2,
    EnemyInVisibleRange = 3,
    SeeEnemy = 4,
    AttackedByEnemy = 5,
    NoAmmo = 6,
    LowHealth = 7,
    LowEnergy = 8
}
