/*
 * Extension that turns a bool into the UI's On or Off string.
 */
using static MyStrings;
using UnityEngine;


public static class BoolHelper
{
    public static string OnOrOff(this bool something)
    {
        return something ? UIStrings.On : UIStrings.Off;
    }
}
