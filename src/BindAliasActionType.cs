/*
 * Holds the response type strings used for binding and unbinding an alias.
 */
using UnityEngine;

public struct BindAliasActionType
{
    public static string kGtResponseBindType = "bindAlias";
    public static string kGtResponseUnBindType = "unbindAlias";
}
