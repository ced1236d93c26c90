using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Types a text out on the Text of its object, a few characters a frame.
/// </summary>
public class TextScrollDisplay : MonoBehaviour
{
    public float CharactersPerSecond = 60.0f;

    /// <summary>
    /// Shows the text character by character, and ends once all of it shows.
    /// </summary>
    public IEnumerator DoShowText(string text)
    {
        Text textDisplay = GetComponent<Text>();
        float shownCount = 0.0f;
        while (shownCount < text.Length)
        {
            shownCount = Mathf.Min(shownCount + (CharactersPerSecond * Time.deltaTime), text.Length);
            textDisplay.text = text.Substring(0, (int)shownCount);
            yield return null;
        }
        textDisplay.text = text;
    }

    public void ClearText()
    {
        GetComponent<Text>().text = string.Empty;
    }
}
