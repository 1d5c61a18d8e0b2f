/*
 * Shows one interstitial image centred on screen with a close button and grows it toward its final
 * size each frame. Disp stores the links and starts DispCo, which decides whether height or width
 * limits the image, creates both GUITextures and sets displaying. Update then resizes both and
 * checks touches on the close button, which closes the ad through FI_InterstitialAd.DestroyAd.
 */
using UnityEngine;
using System.Collections;

public class FI_InterstitialDisplayer : MonoBehaviour
{
	private bool displaying = false;
	float height;
	private bool hori;
	private bool byHeight;
	public void Disp(Texture2D interstitial, string packageName, string ilink, string clink, int priority, string downloadLink)
	{
		gameObject.layer = 14;
		_packageName = packageName;
		_clickCountLink = clink;
		_impressionsCountLink = ilink;
		_priority = priority;
		_downloadLink = downloadLink;
		StartCoroutine(DispCo(interstitial));
	}
	public IEnumerator DispCo(Texture2D interstitial)
	{
		// The image is kept at 4:3. A landscape screen wider than 1.33, or a portrait screen with
		// width/height of at least 0.75, is fitted by height (0.9 of the screen height); the rest
		// are fitted by width (0.9 of the screen width). Example: 1920x1080 has a ratio of 1.78,
		// so the image grows to 972 high and 1292.8 wide.
		if(Screen.width > Screen.height)
		{
			hori = true;
			if((float)Screen.width / (float)Screen.height > 1.33f)
			{
				byHeight = true;
			}
			else
			{
				byHeight = false;
			}
		}
		else
		{
			hori = false;
			if((float)Screen.width / (float)Screen.height < 0.75f)
			{
				byHeight = false;
			}
			else
			{
				byHeight = true;
			}
		}
		WWW www = new WWW(_impressionsCountLink);
		yield return null;
		transform.localScale = Vector3.zero;
		transform.position = new Vector3(0.0f, 0.0f, 10);
		gameObject.AddComponent( "GUITexture" );
		cross = new GameObject("Cross");
		cross.transform.localScale = Vector3.zero;
		cross.transform.position = new Vector3(0.0f, 0.0f, 20);
		cross.AddComponent( "GUITexture" );
		cross.layer = 14;
		gameObject.guiTexture.texture = interstitial;
		displaying = true;
	}
	void Update()
	{
		if(displaying)
		{
			if(byHeight)
			{
				// Lerp by 0.12 closes 12% of the remaining size gap each frame, so growth speed
				// depends on the frame rate. The centring uses the previous frame's size. The
				// cross is centred on the image's final top-right corner and sized at 20% of each
				// screen dimension.
				guiTexture.pixelInset = new Rect(Screen.width * 0.5f - guiTexture.pixelInset.width / 2.0f, Screen.height * 0.5f - guiTexture.pixelInset.height / 2.0f, Mathf.Lerp(guiTexture.pixelInset.width, Screen.height * 0.9f * 1.33f, 0.12f), Mathf.Lerp(guiTexture.pixelInset.height, Screen.height * 0.9f, 0.12f));			
				cross.guiTexture.pixelInset = new Rect(Screen.width * 0.5f - guiTexture.pixelInset.width / 2.0f + Screen.height * 0.9f * 1.33f - cross.guiTexture.pixelInset.width / 2.0f, Screen.height * 0.5f - guiTexture.pixelInset.height / 2.0f + Screen.height * 0.9f - cross.guiTexture.pixelInset.height / 2.0f, Screen.width * 0.2f, Screen.height * 0.2f);
			}
			else
			{
				guiTexture.pixelInset = new Rect(Screen.width * 0.5f - guiTexture.pixelInset.width / 2.0f, Screen.height * 0.5f - guiTexture.pixelInset.height / 2.0f, Mathf.Lerp(guiTexture.pixelInset.width, Screen.width * 0.9f, 0.12f), Mathf.Lerp(guiTexture.pixelInset.height, Screen.width * 0.9f * 0.75f, 0.12f));			
				cross.guiTexture.pixelInset = new Rect(Screen.width * 0.5f - guiTexture.pixelInset.width / 2.0f + Screen.width * 0.9f - cross.guiTexture.pixelInset.width / 2.0f, Screen.height * 0.5f - guiTexture.pixelInset.height / 2.0f + Screen.width * 0.9f * 0.75f - cross.guiTexture.pixelInset.height / 2.0f, Screen.width * 0.2f, Screen.height * 0.2f);
			}
		}
		if(displaying && Input.touchCount > 0)
		{
			// Only the first touch is tested, and it must fall strictly inside the cross's
			// rectangle. Touch positions and pixelInset both use screen pixels from the
			// bottom-left corner.
			if(Input.GetTouch(0).position.x > cross.guiTexture.pixelInset.x)
			{
				if(Input.GetTouch(0).position.y > cross.guiTexture.pixelInset.y)
				{
					if(Input.GetTouch(0).position.x < cross.guiTexture.pixelInset.x + cross.guiTexture.pixelInset.width)
					{
						if(Input.GetTouch(0).position.y < cross.guiTexture.pixelInset.y + cross.guiTexture.pixelInset.height)
						{
							FI_InterstitialAd.DestroyAd();
						}
					}
				}
			}
		}
	}
	public void DestroyAd()
	{
		Destroy(cross);
		Destroy(gameObject);
	}
	string _clickCountLink;
	string _impressionsCountLink;
	string _packageName;
	string _downloadLink;
	int _priority;
	/// <summary>
	/// Static, so DestroyAd removes whichever cross was made by the most recently displayed
	/// interstitial.
	/// </summary>
	private static GameObject cross;
	/// <summary>
	/// A click requests the click-count link and opens the campaign's download link.
	/// </summary>
	void OnMouseUp()
	{
		WWW www = new WWW(_clickCountLink);
		Application.OpenURL(_downloadLink);
	}
}
