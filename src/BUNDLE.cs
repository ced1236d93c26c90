/*
 * Holds one shared string ID, NEWS, whose value is the text news.
 */
using UnityEngine;

public class BUNDLE 
{
    public static string NEWS = "news";
}
