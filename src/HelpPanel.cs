/*
 * Runs a help panel through a four-state cycle of idle, showing, visible and hiding, while
 * subclasses supply the show and hide animations and the shutdown step. ShowPanel acts only from
 * idle: it stores the screen, sends it the active event, then runs DoShowingPanel before marking
 * the panel visible. HidePanel acts only from visible: it runs DoHidingPanel, returns to idle,
 * calls ShutdownPanel, then sends the inactive event and forgets the screen.
 */
using UnityEngine;
using System.Collections;
using Jigsaw;

public abstract class HelpPanel : Jigsaw.GameObjectBase 
{
	public static string PANEL_ACTIVE = "PANEL_ACTIVE";
	public static string PANEL_STATE_ACTIVE = "ACTIVE";
	public static string PANEL_STATE_INACTIVE = "INACTIVE";

	private enum PanelState
	{
		State_Idle,
		State_Showing,
		State_Visible,
		State_Hiding,
	};

	protected abstract IEnumerator DoShowingPanel();
	protected abstract IEnumerator DoHidingPanel();
	protected abstract void ShutdownPanel();

	/// <summary>
	/// Starts at State_Idle, the enum's default value, so the first ShowPanel is accepted.
	/// </summary>
	private PanelState mPanelState;
	private GameObject mPanelMain;
	private Screen mScreen;

	protected override void InitObject()
	{
		mPanelMain = transform.FindChild("Panel_Data").gameObject;
	}

	public void ShowPanel( Screen currentScreen )
	{
		StartCoroutine( DoShowPanel( currentScreen ) );
	}

	public void HidePanel()
	{
		StartCoroutine( DoHidePanel() );
	}

	protected GameObject GetMainPanel()
	{
		return mPanelMain;
	}

	private IEnumerator DoShowPanel( Screen currentScreen )
	{
		DEBUG.ASSERT( null == mScreen, "Screen already set" );

		// A call made in any other state is dropped, including a second show while one is still
		// showing.
		if ( PanelState.State_Idle == mPanelState )
		{
			mScreen = currentScreen;

			if ( null != mScreen )
			{
				mScreen.HandleScreenEvent( PANEL_ACTIVE, PANEL_STATE_ACTIVE );
			}

			SetState( PanelState.State_Showing );
			yield return StartCoroutine( DoShowingPanel() );
			SetState( PanelState.State_Visible );
		}
	}

	private IEnumerator DoHidePanel()
	{
		if ( PanelState.State_Visible == mPanelState )
		{
			SetState( PanelState.State_Hiding );
			yield return StartCoroutine( DoHidingPanel() );
			SetState( PanelState.State_Idle );

			ShutdownPanel();

			if ( null != mScreen )
			{
				mScreen.HandleScreenEvent( PANEL_ACTIVE, PANEL_STATE_INACTIVE );
				mScreen = null;
			}
		}
	}

	private void SetState( PanelState newState )
	{
		if ( mPanelState != newState )
		{
			DEBUG.LOG( "Changing panel state from [{0}] to [{1}]", mPanelState, newState );
			mPanelState = newState;
		}
	}
}
