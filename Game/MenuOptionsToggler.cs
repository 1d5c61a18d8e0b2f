/*
 * Handles the arrow clicks. Type 1 steps the car through Manager by dir, and any other type steps
 * the linked track carousel.
 */
using UnityEngine;

public class MenuOptionsToggler : MonoBehaviour 
{
	
	[SerializeField] private int type;
	[SerializeField] private int dir;
	[SerializeField] private MenuOptionsCentral menuOptionsCentral;
	
	
	private void OnMouseUp( )
	{
		
		if( type == 1 )
		{
			
		    Manager.Instance.ChangeCar( dir );
			
		}
		else{
			
		    menuOptionsCentral.Change( dir );
			
		}
		
	}
	
}
