/*
 * Marks one run option as selected by showing its highlight and the next button and hiding the
 * other highlight and both arrows. It then sets the game and traffic modes in Manager.
 */
using UnityEngine;

public class RunDetailsSelector : MonoBehaviour 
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
		
		otherHighlight.SetActive( false );
		highlight.SetActive( true );
        next.SetActive( true );
		otherArrow.SetActive( false );
        arrow.SetActive( false );
		nextArrow.enabled = true;
		
		// Type 0 sets game mode 1 and traffic mode 1. Type 1 sets game mode 1 and traffic mode 0,
		// and type 2 sets game mode 0 and traffic mode 1. Other types change only the visuals.
		switch( type )
		{

		    case 0:
			    Manager.Instance.SetGameMode( 1 );
			    Manager.Instance.SetTrafficMode( 1 );
			    break;

		    case 1:
			    Manager.Instance.SetGameMode( 1 );
			    Manager.Instance.SetTrafficMode( 0 );
			    break;
			
		    case 2:
			    Manager.Instance.SetGameMode( 0 );
			    Manager.Instance.SetTrafficMode( 1 );
			    break;
				
				default: break;

		}
		
		
	}
	
}
