/*
 * Shows and hides an overlay, and mBusy is true only while it is shown. Leave hides the overlay
 * and sends LEAVE_GAME to the screen set through SetScreen. That screen must be set first, because
 * Leave calls it directly.
 */
using UnityEngine;

public class LeaveGame : MonoBehaviour 
{
	public class EventID
	{
		public static string LEAVE_GAME = "LEAVE_GAME";
	};

	private class GameObjectID
	{
		public static string PANEL_DATA = "Panel_Data";
	};

	private Screen mScreen;
	private GameObject mPanelDataObject;
	private bool mBusy;

	private void Awake()
	{
		mPanelDataObject = transform.FindChild( GameObjectID.PANEL_DATA ).gameObject;
	}

	public void SetScreen( Screen screen )
	{
		mScreen = screen;
	}

	public void ShowOverlay()
	{
		mBusy = true;
		mPanelDataObject.SetActive( true );
	}

	public bool IsBusy()
	{
		return mBusy;
	}

	public void Leave()
	{
		HideOverlay();
		mScreen.HandleScreenEvent( EventID.LEAVE_GAME, string.Empty );
	}

	public void HideOverlay()
	{
		mPanelDataObject.SetActive( false );
		mBusy = false;
	}
}
