/*
 * Shows one FireImpactManager banner as a clickable tile with a title. Start hides everything,
 * then fills fields and texture at once if the manager already has them. Otherwise it waits for
 * Dispatcher events: the ready event copies the banner data and enables clicks, the image event
 * applies the texture for the matching index, and the failure event destroys the object. Handlers
 * added in Start are removed in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;

public class UnlockOffer : MonoBehaviour
{
	[SerializeField]
	private Renderer tile;
	[SerializeField]
	private GameObject details;
	[SerializeField]
	private TextMesh titleTXM;

	private string urlApp;

	private string androidPackage;

	private string title;

	private float revenueRate;

	private bool hasAd;

	private bool isRandom;

	[SerializeField]
	private int index;

	private void Start()
	{
		// Set the index
		if (this.isRandom)
		{
			// Range(0, 100) yields 0–99, and the modulo keeps it a valid banner index, e.g. 73 % 5
			// = 3.
			this.index = UnityEngine.Random.Range(0, 100) % FireImpactManager.Instance.BannerCount();
		}
		
		Dispatcher.Instance.FireImpactImgDone += new Dispatcher.e_FireImpactImgDone(this.FireImpactImgDone);
		Dispatcher.Instance.FireImpactIsReady += new Dispatcher.e_FireImpactIsReady(this.FireImpactIsReady);
		Dispatcher.Instance.FireImpactHasFailed += new Dispatcher.e_FireImpactIsReady(this.FireImpactHasFailed);

		if (this.details)
		{
			this.details.SetActive(false);
		}
		// Everything stays hidden until data arrives, so a blank banner is never drawn.
		this.tile.enabled = false;
		if (this.titleTXM)
		{
			this.titleTXM.text = string.Empty;
		}

		// Covers data that loaded before this object started, since the ready event would have
		// fired already.
		if (FireImpactManager.Instance.IsReady())
		{
			if (this.details)
			{
				this.details.SetActive(true);
			}
			this.androidPackage = FireImpactManager.Instance.BannerAndroidPackage(this.index);
			this.urlApp = FireImpactManager.Instance.BannerUrlApp(this.index);
			this.title = FireImpactManager.Instance.BannerTitle(this.index);
			if (this.titleTXM)
			{
				this.titleTXM.text = this.title;
			}
			this.revenueRate = FireImpactManager.Instance.BannerRevenueRate(this.index);
			this.hasAd = true;
		}
		// The texture is applied here only if this index's image has already finished.
		if (FireImpactManager.Instance.IsDone(this.index) && this.tile)
		{
			if (this.details)
			{
				this.details.SetActive(true);
			}
			this.title = FireImpactManager.Instance.BannerTitle(this.index);
			if (this.titleTXM)
			{
				this.titleTXM.text = this.title;
			}
			this.tile.enabled = true;
			this.tile.material.mainTexture = FireImpactManager.Instance.BannerImg(this.index);
		}
		
	}

	private void OnDestroy()
	{
		// Unsubscribing is skipped when the Dispatcher object no longer exists.
		if (!Dispatcher.Instance)
		{
			return;
		}
		// A new delegate with the same target and method removes the one added in Start.
		Dispatcher.Instance.FireImpactImgDone -= new Dispatcher.e_FireImpactImgDone(this.FireImpactImgDone);
		Dispatcher.Instance.FireImpactIsReady -= new Dispatcher.e_FireImpactIsReady(this.FireImpactIsReady);
		Dispatcher.Instance.FireImpactHasFailed -= new Dispatcher.e_FireImpactIsReady(this.FireImpactHasFailed);

	}

		private void FireImpactIsReady()
		{
			if (this.details)
			{
				this.details.SetActive(true);
			}
			this.androidPackage = FireImpactManager.Instance.BannerAndroidPackage(this.index);
			this.urlApp = FireImpactManager.Instance.BannerUrlApp(this.index);
			this.revenueRate = FireImpactManager.Instance.BannerRevenueRate(this.index);
			this.title = FireImpactManager.Instance.BannerTitle(this.index);
			if (this.titleTXM)
			{
				this.titleTXM.text = this.title;
			}
			this.hasAd = true;
		}

		private void FireImpactImgDone(int index_)
		{

			// Image events fire for every banner index, so only this banner's own index is
			// applied.
			if (index_ == this.index && this.tile)
			{
				if (this.details)
				{
					this.details.SetActive(true);
				}
				this.tile.enabled = true;
				this.tile.material.mainTexture = FireImpactManager.Instance.BannerImg(this.index);
				this.title = FireImpactManager.Instance.BannerTitle(this.index);
				if (this.titleTXM)
				{
					this.titleTXM.text = this.title;
				}
			}
		}
		private void FireImpactHasFailed()
		{
		Destroy(gameObject);
		}
		/// <summary>
		/// Returning IEnumerator lets Unity run this as a coroutine, so it can wait before opening
		/// the link; before the ready data arrives a click does nothing.
		/// </summary>
		private IEnumerator OnMouseUp()
		{
		if (this.hasAd)
		{
			PlayerPrefs.SetString("FIO", this.androidPackage);
			PlayerPrefs.SetFloat("FIO_v", this.revenueRate);
			yield return new WaitForSeconds(1f);
			Application.OpenURL(this.urlApp);
		}
	}
}
