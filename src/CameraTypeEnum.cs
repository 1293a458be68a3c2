/*
 * Serializable enum of three camera modes: Top, FirstPerson and Bot.
 */
using UnityEngine;

[System.Serializable]
public enum CameraTypeEnum
{
    Top,
    FirstPerson,
    Bot
}
