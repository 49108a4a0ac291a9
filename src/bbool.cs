/*
 * Five global static boolean flags, separate from Activebot's fields.
 */
using UnityEngine;

public static class bbool {

public static bool ghost;
public static bool corpse;
public static bool bear;
public static bool facture;
public static bool knight = false;

}
