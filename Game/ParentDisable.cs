/*
 * After a click, waits half a second and then deactivates whichever of the parent, grandparent and
 * great-grandparent the flags select. The flags are independent, and each selected ancestor must
 * exist.
 */
using UnityEngine;
using System.Collections;

public class ParentDisable : MonoBehaviour
{
	
	[SerializeField] private bool level1 = true;
	[SerializeField] private bool level2;
	[SerializeField] private bool level3;
	
	private void OnMouseUp( )
	{
		
		StartCoroutine( Disable( ) );
		
	}
	
	
	private IEnumerator Disable( )
	{
		
		yield return new WaitForSeconds( 0.5f );
		
		if( level1 )
		{
			
			transform.parent.gameObject.SetActive( false );
			
		}
		
		if( level2 )
		{
			
			transform.parent.parent.gameObject.SetActive( false );
			
		}
		
		if( level3 )
		{
			
			transform.parent.parent.parent.gameObject.SetActive( false );
			
		}
		
	}
	
}
