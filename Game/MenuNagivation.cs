/*
 * Moves the camera to the named target when clicked. SetDestination, which is reached through
 * SendMessage, changes that target.
 */
using UnityEngine;

public class MenuNagivation : MonoBehaviour
{
	
	public string pointsTo;
	
	
	private void OnMouseUp( )
	{
		
		CameraController.Instance.MoveTo( pointsTo );
		
	}
	
	
	private void SetDestination( string pointsTo_ )
	{
		
		pointsTo = pointsTo_;
		
	}
	
}
