using UnityEngine;

/// <summary>
/// The menu camera: glides to the menu point object named by MoveTo.
/// </summary>
public class CameraController : MonoBehaviour
{
	
	public static CameraController Instance;
	
	[SerializeField] private float speed = 40f;
	
	private Transform destination;
	
	
	private void Awake( )
	{
		
		Instance = this;
		
	}
	
	
	public void MoveTo( string pointName )
	{
		
		destination = GameObject.Find( pointName ).transform;
		
	}
	
	
	private void Update( )
	{
		
		if( destination )
		{
			
		    transform.position = Vector3.MoveTowards( transform.position, destination.position, speed * Time.deltaTime );
			
		}
		
	}
	
}
