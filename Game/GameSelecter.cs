/*
 * Marks one of two paired choices as selected. It activates its own highlight and the next button,
 * hides the other highlight and both arrows, and tells the next button where to lead.
 */
using UnityEngine;

public class GameSelecter : MonoBehaviour 
{
	
	[SerializeField] private int type;
	
	[SerializeField] private GameObject highlight;
	[SerializeField] private GameObject otherHighlight;
	[SerializeField] private GameObject arrow;
	[SerializeField] private GameObject otherArrow;
	
	[SerializeField] private GameObject next;
    [SerializeField] private Renderer nextArrow;
	
	
	private void OnMouseUp( )
	{
		next.SetActive( true );
		highlight.SetActive( true );
		otherHighlight.SetActive( false );
		
		otherArrow.SetActive( false );
		arrow.SetActive( false );
		
		nextArrow.enabled = true;
		
		// SetDestination reaches any component on next that has that method, such as
		// MenuNagivation. Other types leave its destination unchanged.
		switch( type )
		{
			
		    case 0:
			    next.SendMessage( "SetDestination", "TrackSelection" );
			    break;
			
		    case 1:
			    next.SendMessage( "SetDestination", "ModeSelection" );
			    break;
			
			
			default: break;
			
		}
		
	}
	
}
