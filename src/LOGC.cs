/*
 * Names four log channels as shared strings: Default, Assert, Fail and Net.
 */
using UnityEngine;

public class LOGC 
{
    public static string DEFAULT = "Default";
    public static string ASSERT = "Assert";
    public static string FAIL = "Fail";
    public static string NET = "Net";
}
