using UnityEngine;

/// <summary>
/// The menu's dialog panel: its yes button answers with the dialog's type, its no button with -1.
/// Types: 10 quit, 7 rate, 8 free offer, 6 video offer.
/// </summary>
public class DialogBox : MonoBehaviour
{
	
	public static DialogBox Instance;
	
	[SerializeField] private GameObject panel;
	[SerializeField] private TextMesh message;
	[SerializeField] private DialogButton yes;
	[SerializeField] private DialogButton no;
	private string ownText;
	
	
	private void Awake( )
	{
		
		Instance = this;
		ownText = message.text;
		
	}
	
	
	/// <summary>
	/// An empty message shows the panel's own text.
	/// </summary>
	public void CreateDialog( string message_, int a, int type, int b )
	{
		
		panel.SetActive( true );
		
		message.text = string.IsNullOrEmpty( message_ ) ? ownText : message_;
		
		yes.SetResponse( type );
		no.SetResponse( -1 );
		
	}
	
	
	public void Clicked( int response )
	{
		
		panel.SetActive( false );
		
		switch( response )
		{
			
		    case 10:
			    Application.Quit( );
			    break;
			
		    case 7:
			    PlayerPrefs.SetInt( "DC", 1 );
			    if( InstallChecker.Instance.Check( "com.android.vending" ) )
			    {
				    Application.OpenURL( "market://details?id=com.examplestudio.speedstreettokyo" );
			    }
			    else
			    {
				    Application.OpenURL( "https://play.google.com/store/apps/details?id=com.examplestudio.speedstreettokyo" );
			    }
			    break;
			
		    case 8:
			    CameraController.Instance.MoveTo( "Offers" );
			    break;
			
		    case 6:
			    Manager.Instance.RewardVideo( );
			    break;
			
			default: break;
			
		}
		
	}
	
}
