using UnityEngine;

public class GPGSUser : MonoBehaviour 
{
	
	[SerializeField] private int type;
	
	
	/// <summary>
	/// Type 1 shows the user's picture when Dispatcher raises GPGS; type 0 is a button that calls
	/// Manager on click.
	/// </summary>
	private void Start( )
	{
		
		if( type == 1 )
		{
			
		    Dispatcher.Instance.GPGS += GPGS;
			
		}
		
	}
	
	
	/// <summary>
	/// Must unsubscribe with the same type check as Start, or Dispatcher keeps a handler pointing
	/// at a destroyed object. A disabled picture stays subscribed, since Start does not run again.
	/// </summary>
	private void OnDestroy( )
	{
		
		if( type == 1 )
		{
			
		    Dispatcher.Instance.GPGS -= GPGS;
			
		}
		
	}
	
	
	private void GPGS( Texture2D user )
	{
		
		renderer.material.mainTexture = user;
		
	}
	
	
	private void OnMouseUp( )
	{
		
		if( type == 0 )
		{
			
		    Manager.Instance.GPGS( );
			
		}
		
	}
	
}
