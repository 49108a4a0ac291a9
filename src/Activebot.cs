/*
 * Five global static boolean flags shared by any code that reads them.
 */
using UnityEngine;

public static class  Activebot{

public static bool ghost;
public static bool corpse;
public static bool bear;
public static bool facture;
public static bool knight = false;

}
