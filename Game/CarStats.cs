/*
 * Subscribes to Dispatcher's car refresh event from Awake until destroyed, and on each refresh
 * asks Manager for the level of the configured param.
 */
using UnityEngine;

public class CarStats : MonoBehaviour {
	
	[SerializeField]
	int param;
	
	bool carRefreshed;
	
	//private methods ********************
	
	
	void Awake(){
		Dispatcher.Instance.CarRefreshed += CarRefreshed;
	}
	
	
	void OnDestroy(){
		//unregister events
		Dispatcher.Instance.CarRefreshed -= CarRefreshed;
	}
	
	
	void CarRefreshed(){
		carRefreshed = true;
		Init();
	}
	
	
	void Init(){
		Manager.Instance.GetParamLevel(param);
	}

	
}
