/*
 * Asks Manager to buy a car whenever a mouse click is released over this object.
 */
using UnityEngine;

public class CarUnlocker : MonoBehaviour {
		
	void OnMouseUp(){
		Manager.Instance.BuyCar();
	}
	
}
