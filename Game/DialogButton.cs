/*
 * Reports a click to DialogBox with its response number, set in the Inspector or by SetResponse.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour
{

	[SerializeField] private int response;
	
	private void OnMouseUp( )
	{
		
		DialogBox.Instance.Clicked( response  );
		
	}
	
	public void SetResponse( int response_ )
	{
		
	    response = response_;
		
	}
}
