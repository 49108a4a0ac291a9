/*
 * Bot models; lose picks each one's matching screamer head.
 */
using UnityEngine;

public enum BotModel
{
    Hare,
    Foxy,
    Bear,
    Chiken
}
