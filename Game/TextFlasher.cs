/*
 * Blinks a TextMesh on the same object between two colors. It switches to c1 after the first wait
 * and to c2 after the second, so one full cycle lasts twice flashDuration.
 */
using UnityEngine;
using System.Collections;

public class TextFlasher : MonoBehaviour
{
	
	[SerializeField] private float flashDuration;
	[SerializeField] private Color c1;
	[SerializeField] private Color c2;
	
	private TextMesh _textMesh;
	
	
	private void Start( )
	{
		
		_textMesh = GetComponent<TextMesh>( );
		
		StartCoroutine( StartCo( ) );
		
	}
	
	
	private IEnumerator StartCo( )
	{
		
		while(true )
		{
			
		    yield return new WaitForSeconds( flashDuration );
			
			_textMesh.color = c1;
			
			yield return new WaitForSeconds( flashDuration );
			
			_textMesh.color = c2;
		    
			
		}
		
	}
	
}
