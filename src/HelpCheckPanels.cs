/*
 * Owns the bottom and top help panels; InitPanels must run before ShowPanels. ShowPanels runs both
 * panels' help at once and holds a CANVAS reference until neither is active.
 */
using System.Collections;
using UnityEngine;

public class HelpCheckPanels : MonoBehaviour
{
  private class GameObjectID
  {
    public static string BOTTOM_PANEL = "BottomHelpCheckPanel";
    public static string TOP_PANEL = "TopHelpCheckPanel";
  }

  private HelpCheckPanel mBottomHelpCheckPanel = null;
  private HelpCheckPanel mTopHelpCheckPanel = null;

  public void InitPanels(Player bottomPlayer, Player topPlayer, int numWins)
  {
    mBottomHelpCheckPanel = transform.FindChild(GameObjectID.BOTTOM_PANEL).GetComponent<HelpCheckPanel>();
    mBottomHelpCheckPanel.InitPanel(this, bottomPlayer, topPlayer, numWins, false);

    mTopHelpCheckPanel = transform.FindChild(GameObjectID.TOP_PANEL).GetComponent<HelpCheckPanel>();
    // Players are swapped and flip is true, so the top panel sees itself as the focus.
    mTopHelpCheckPanel.InitPanel(this, topPlayer, bottomPlayer, numWins, true);
  }
  public IEnumerator ShowPanels()
  {
    CANVAS.ADDREF();

    StartCoroutine(mBottomHelpCheckPanel.DoShowHelp());
    StartCoroutine(mTopHelpCheckPanel.DoShowHelp());

    while (mBottomHelpCheckPanel.IsActive() || mTopHelpCheckPanel.IsActive())
    {
      yield return null;
    }

    CANVAS.DECREF();
  }
  /// <summary>
  /// The panel whose player chose YES keeps running; the other is hidden.
  /// </summary>
  public void StartShowHelp(HelpCheckPanel focusPanel)
  {
    if (mBottomHelpCheckPanel == focusPanel)
    {
      mTopHelpCheckPanel.HidePanel();
    }
    else if (mTopHelpCheckPanel == focusPanel)
    {
      mBottomHelpCheckPanel.HidePanel();
    }
    else
    {
      DEBUG.ASSERT(false, "Invalid focus help panel {0}", focusPanel.ToString());
    }
  }
}
