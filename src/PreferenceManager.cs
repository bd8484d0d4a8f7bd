/*
 * Keeps one shared static PreferenceValue and a static event. SetDefaultValue raises that event,
 * so a subscriber must be attached before it is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreferenceManager
{
    public delegate void SetDefaultEvent();
    public static event SetDefaultEvent SetDefault = null;

    public static PreferenceValue value = new PreferenceValue();

    public static void SetDefaultValue()
    {
        SetDefault();
    }

    public static void InitSetDefault()
    {
        SetDefault = null;
    }
}
