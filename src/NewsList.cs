/*
 * Scene component holding news entries, each a title and a description, set through the Unity
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class NewsData
{
    public string Title = string.Empty;
    public string Description = string.Empty;
}

public class NewsList : MonoBehaviour
{
    public List<NewsData> NewsUpdates = new List<NewsData>();
}
