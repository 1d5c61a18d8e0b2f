/*
 * Steps through track images in a wrapping carousel and stores the chosen track index in Manager.
 */
using UnityEngine;

public class MenuOptionsCentral : MonoBehaviour 
{
	
	[SerializeField] private int size;
	[SerializeField] private int index;
	[SerializeField] private Texture2D[] trackImg;
	[SerializeField] private Renderer window;
	
	
	public void Change( int dir )
	{
		
		index += dir;
		
		// The wrap checks only -1 and size, so it relies on steps of one. With size 4, index 3
		// plus 1 becomes 0.
		if( index == -1 )
		{
			
		    index = size - 1;
			
		}
		else if( index == size )
		{
			
		    index = 0;
			
		}
		
		
		window.material.mainTexture = trackImg[index];
		
		Manager.Instance.SetTrack( index );
				
	}
	
}
