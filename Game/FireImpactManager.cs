/*
 * Start downloads the offers file, splits it into parallel arrays and raises FireImpactIsReady. It
 * then downloads the images one at a time and raises FireImpactImgDone with each index. Any
 * download error raises FireImpactHasFailed and ends the coroutine, leaving later images null. The
 * accessors read those arrays, so callers must wait for IsReady or the ready event before using
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Cross-promotion offers: downloads the offers file from the ad server (count, then title, Android
/// package, store URL, revenue rate and image URL for each, '#'-separated), then each image, and
/// tells the Dispatcher.
/// </summary>
public class FireImpactManager : MonoBehaviour
{
	
	public static FireImpactManager Instance;
	
	public string packageName;
	
	private string[] titles;
	private string[] androidPackages;
	private string[] urlApps;
	private float[] revenueRates;
	private Texture2D[] images;
	private bool ready;
	
	
	private void Awake( )
	{
		
		// Instance points to the manager that woke last.
		Instance = this;
		
	}
	
	
	private IEnumerator Start( )
	{
		
		WWW www = new WWW( "http://www.adnetwork.example/Adia/Publishers/" + packageName + "/Offers.txt" );
		yield return www;
		if( !string.IsNullOrEmpty( www.error ) )
		{
			Dispatcher.Instance.RaiseFireImpactHasFailed( );
			yield break;
		}
		
		// Field k (0 to 4) of offer i is at index 1 + i*5 + k. With count 2, offer 1's title is
		// fields[6] and its image URL is fields[10].
		string[] fields = www.text.Split( '#' );
		int count = int.Parse( fields[ 0 ] );
		titles = new string[ count ];
		androidPackages = new string[ count ];
		urlApps = new string[ count ];
		revenueRates = new float[ count ];
		images = new Texture2D[ count ];
		string[] imageUrls = new string[ count ];
		for( int i = 0; i < count; i++ )
		{
			titles[ i ] = fields[ 1 + i * 5 ];
			androidPackages[ i ] = fields[ 2 + i * 5 ];
			urlApps[ i ] = fields[ 3 + i * 5 ];
			// InvariantCulture makes '.' the decimal separator whatever the device locale is.
			revenueRates[ i ] = float.Parse( fields[ 4 + i * 5 ], CultureInfo.InvariantCulture );
			imageUrls[ i ] = fields[ 5 + i * 5 ];
		}
		ready = true;
		Dispatcher.Instance.RaiseFireImpactIsReady( );
		
		for( int i = 0; i < count; i++ )
		{
			WWW img = new WWW( imageUrls[ i ] );
			yield return img;
			if( !string.IsNullOrEmpty( img.error ) )
			{
				Dispatcher.Instance.RaiseFireImpactHasFailed( );
				yield break;
			}
			images[ i ] = img.texture;
			Dispatcher.Instance.RaiseFireImpactImgDone( i );
		}
		
	}
	
	
	public bool IsReady( ) { return ready; }
	/// <summary>
	/// False for an image whose download has not finished, or that was never fetched because an
	/// earlier one failed.
	/// </summary>
	public bool IsDone( int index ) { return images != null && images[ index ] != null; }
	public int BannerCount( ) { return titles.Length; }
	public Texture2D BannerImg( int index ) { return images[ index ]; }
	public string BannerTitle( int index ) { return titles[ index ]; }
	public string BannerAndroidPackage( int index ) { return androidPackages[ index ]; }
	public string BannerUrlApp( int index ) { return urlApps[ index ]; }
	public float BannerRevenueRate( int index ) { return revenueRates[ index ]; }
	
}
