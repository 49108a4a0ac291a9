/*
 * Shared constants and enums; WaterQuality fixes Low=0, Medium=1, High=2 explicitly.
 */
using UnityEngine;

public enum AppType
{
	GooglePlay_iOsFree,
	Amazon_iOsFull
}

public static class C
{
    public const int knight = 1, ghost = 2, corpse = 0, bear = 3, facture = 4;
}

public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0,
}
