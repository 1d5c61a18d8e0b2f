/*
 * Shows one banner campaign as a GUITexture strip. It cycles through the banner textures, then
 * slides the strip off screen and asks FI_BannerAd for the next campaign in the same position.
 * Disp stores the links and starts DispCo, which picks the rectangle from the position name and
 * the screen orientation. Update runs the slide-out once DispCo sets dying, and a click opens the
 * store link.
 */
using UnityEngine;
using System.Collections;

public class FI_BannerDisplayer : MonoBehaviour
{
	private bool dying = false;
	private bool bottom = false;
	private bool top = false;
	float height;
	private bool hori = false;
	public void Disp(Texture2D[] banners, string packageName, string impressionCountLink, string clickCountLink, int size, string pos, int priority, string downloadLink)
	{
		gameObject.layer = 23;
		_packageName = packageName;
		_downloadLink = downloadLink;
		_clickCountLink = clickCountLink;
		_impressionCountLink = impressionCountLink;
		_priority = priority;
		StartCoroutine(DispCo(banners, size, pos));
	}
	IEnumerator DispCo(Texture2D[] banners, int size, string pos)
	{
		// In landscape the strip is half the screen width and placed by LEFT, CENTER or RIGHT. In
		// portrait it takes the full width whatever the position. Height is always width/6; for
		// example, a 1280x720 screen gives a 640x106.7 strip.
		if(Screen.width > Screen.height)
		{
			hori = true;
		}
		else
		{
			hori = false;
		}
		WWW www = new WWW(_impressionCountLink);
		_pos = pos;
		gameObject.AddComponent( "GUITexture" );
		// With scale zero and the transform at the origin, pixelInset alone sets the strip's
		// rectangle in screen pixels.
		gameObject.transform.localScale = Vector3.zero;
		gameObject.transform.position = new Vector3(0.0f, 0.0f, 100);
		// A position name that matches no case leaves the inset unset and sets neither bottom nor
		// top, so Update never slides the strip away.
		switch(pos)
		{
		case "BOTTOM_LEFT":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0, 0, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 6.0f);
			}
			bottom = true;
			break;
		case "BOTTOM_CENTER":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0.25f * Screen.width, 0, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 6.0f);
			}
			bottom = true;
			break;
		case "BOTTOM_RIGHT":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0.5f * Screen.width, 0, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 6.0f);
			}
			bottom = true;
			break;
		case "TOP_LEFT":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0, Screen.height - Screen.width * 0.5f / 6.0f, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);	
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, Screen.height - Screen.width / 6.0f, Screen.width, Screen.width / 6.0f);	
			}
			top = true;
			break;
		case "TOP_CENTER":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0.25f * Screen.width, Screen.height - Screen.width * 0.5f / 6.0f, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);	
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, Screen.height - Screen.width / 6.0f, Screen.width, Screen.width / 6.0f);	
			}
			top = true;
			break;
		case "TOP_RIGHT":
			if(hori)
			{
				gameObject.guiTexture.pixelInset = new Rect(0.5f * Screen.width, Screen.height - Screen.width * 0.5f / 6.0f, Screen.width * 0.5f, Screen.width * 0.5f / 6.0f);
			}
			else
			{
				gameObject.guiTexture.pixelInset = new Rect(0, Screen.height - Screen.width / 6.0f, Screen.width, Screen.width / 6.0f);	
			}
			top = true;
			break;
		}
		// Each texture shows for 20/3 seconds, so three banners take 20 seconds in all.
		for(int i = 0; i < size; i++)
		{
			gameObject.guiTexture.texture = banners[i];
			yield return new WaitForSeconds(20.0f / 3.0f);
		}			
		// The height is saved before sliding starts, so the exit test for top strips uses a fixed
		// value.
		height = gameObject.guiTexture.pixelInset.height;
		dying = true;
	}
	void Update()
	{
		if(dying)
		{
			if(bottom)
			{
				// Moves down by one strip height per second toward -1.25 heights. Once y is below
				// minus the height, the strip is fully off screen, the next campaign is requested
				// at the same position, and this object is destroyed.
				gameObject.guiTexture.pixelInset = new Rect(gameObject.guiTexture.pixelInset.x,Mathf.MoveTowards (gameObject.guiTexture.pixelInset.y, - 1.25f * gameObject.guiTexture.pixelInset.height, Time.deltaTime * gameObject.guiTexture.pixelInset.height), gameObject.guiTexture.pixelInset.width, gameObject.guiTexture.pixelInset.height);
				if(gameObject.guiTexture.pixelInset.y < -gameObject.guiTexture.pixelInset.height)
				{
					FI_BannerAd.ShowAd(_pos);
					Destroy(gameObject);
				}
			}
			if(top)
			{
				// Top strips move up the same way and finish once y reaches the screen height plus
				// the saved height.
				gameObject.guiTexture.pixelInset = new Rect(gameObject.guiTexture.pixelInset.x,Mathf.MoveTowards (gameObject.guiTexture.pixelInset.y, (Screen.height + (1.25f * gameObject.guiTexture.pixelInset.height)), Time.deltaTime * gameObject.guiTexture.pixelInset.height), gameObject.guiTexture.pixelInset.width, gameObject.guiTexture.pixelInset.height);
				if(gameObject.guiTexture.pixelInset.y >= Screen.height + height)
				{
					FI_BannerAd.ShowAd(_pos);
					Destroy(gameObject);
				}
			}
		}
	}
	string _pos;
	string _impressionCountLink;
	string _clickCountLink;
	string _packageName;
	string _downloadLink;
	int _priority;
	/// <summary>
	/// A click requests the click-count link and opens the campaign's download link.
	/// </summary>
	void OnMouseUp()
	{
		WWW www = new WWW(_clickCountLink);
		Application.OpenURL(_downloadLink);
	}
}
