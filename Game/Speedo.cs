using UnityEngine;

public class Speedo : MonoBehaviour {

	public Texture2D dialTex;
	public Texture2D needleTex;
	public Vector2 dialPos;
	public float topSpeed; // topspeed of car
	public float stopAngle; //angle when speedo is at 0
	public float topSpeedAngle; //angle when speedo is at topSpeed

	//private
	private float speed; //speed of car used to orient speedo
	private Rigidbody car;

	public bool enable = false;

	void OnGUI(){

		if (enable){
			//get middle point of speedo - pivot on which spedo will rotate
			Vector2 pivot = new Vector2 (dialPos.x + dialTex.width * Screen.width / 854 / 2, dialPos.y + dialTex.height * Screen.height / 480 / 2);
			//draw dial
			GUI.DrawTexture(new Rect(dialPos.x, dialPos.y, dialTex.width * Screen.width / 854, dialTex.height * Screen.height / 480), dialTex);
			//store matrix
			Matrix4x4 guiBackup = GUI.matrix;
			//Convert speed to a 0-1 range
			float speedNormalized = speed / topSpeed;
			//set angle based on speed
			float angle = Mathf.Lerp(stopAngle,topSpeedAngle,speedNormalized);
			//rotate speedo at pivot axis by speed/angle
			GUIUtility.RotateAroundPivot(angle, pivot);
			//draw needle
			GUI.DrawTexture(new Rect(pivot.x, pivot.y - needleTex.height / 2, needleTex.width* Screen.width / 854, needleTex.height* Screen.height / 480), needleTex);
			// Restores the matrix so the rotation does not affect later GUI drawing.
			GUI.matrix = guiBackup;
		}
	}

	// Update is called once per frame
	void Update () {
		if (car != null){
			speed = car.velocity.magnitude;
		}
	}

	//Used to find the script and other stuff
	public void SetCar(GameObject recCar, float recTopSpeed){
		car = recCar.GetComponent<Rigidbody>();
		topSpeed = recTopSpeed;
		dialPos.x = Screen.width * 0.812f;
		dialPos.y = Screen.height * 0.67f;
	}

	public void Disable() {
		enable = false;
	}

	public void Enable() {
		enable = true;
	}

}
