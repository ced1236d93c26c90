/*
 * One round-win pip. Init must run first: it caches the toggle, fill image and glow animation, and
 * starts the pip hidden, unlit and without glow. Activate shows it, ToggleOn lights it in a colour
 * and EnableGlow marks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundIndicator : MonoBehaviour 
{
	private class GameObjectID
	{
		public static string IMAGE_ROUND_INDICATOR_ON = "Image_On";
		public static string IMAGE_GLOW = "Image_Glow";
	}

	private Toggle mToggleIndicator;
	private Image mImageRoundIndicatorOn;
	private SimpleAnim mAnimGlow;

	public void Init()
	{
		mToggleIndicator = transform.GetComponent<Toggle>();
		mToggleIndicator.isOn = false;

		mImageRoundIndicatorOn = transform.FindChild(GameObjectID.IMAGE_ROUND_INDICATOR_ON).GetComponent<Image>();

		transform.gameObject.SetActive(false);

		mAnimGlow = transform.FindChild(GameObjectID.IMAGE_GLOW).GetComponent<SimpleAnim>();
		DisableGlow();
	}

	public void Activate()
	{
		transform.gameObject.SetActive(true);
	}

	public void ToggleOn(Color colour)
	{
		mImageRoundIndicatorOn.color = colour;
		mToggleIndicator.isOn = true;

		mAnimGlow.GetComponent<Image>().color = colour;
		// Lighting an indicator always switches its glow off, so a glow must be enabled after
		// ToggleOn.
		DisableGlow();
	}

	public void EnableGlow()
	{
		mAnimGlow.gameObject.SetActive(true);
		mAnimGlow.Enable();
	}

	public void DisableGlow()
	{
		mAnimGlow.gameObject.SetActive(false);
		mAnimGlow.Disable();
	}
}
