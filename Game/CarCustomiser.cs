using UnityEngine;

/// <summary>
/// Menu item for one tire, colour or upgrade; its lock and highlight follow the dispatcher's events
/// and the manager's state.
/// </summary>
public class CarCustomiser : MonoBehaviour {
	
	[SerializeField]
	int purchase; //0 tires, 1 color, 2 speedUpgrade, 3 brakeUpgrade, 4 handlingUpgrade
	
	[SerializeField]
	int modId; //id of whatever this item is
	
	[SerializeField]
	Renderer custLock; //lock image to show when not available
	
	[SerializeField]
	Renderer highlight; //mesh to highlight when included in selections

	[SerializeField]
	Color[] cols;
	
	bool carRefreshed;
	bool carBought;
	bool colorBought;
	bool tireBought;
	bool speedUpgraded;
	bool brakesUpgraded;
	bool handlingUpgraded;
	
	//private methods ********************
	
	void Start(){
		//register for events
		Dispatcher.Instance.CarBought += CarBought;
		// Only the event that matches this item's purchase kind is hooked, so a tire item never
		// reacts to colour changes.
		switch(purchase){
			case 0:
				Dispatcher.Instance.TireBought += TireBought;
				break;
			case 1:
				Dispatcher.Instance.ColorBought += ColorBought;
				break;
			case 2:
				Dispatcher.Instance.SpeedUpgraded += SpeedUpgraded;
				break;
			case 3:
				Dispatcher.Instance.BrakesUpgraded += BrakesUpgraded;
				break;
			case 4:
				Dispatcher.Instance.HandlingUpgraded += HandlingUpgraded;
				break;
		}
		Dispatcher.Instance.CarRefreshed += CarRefreshed;
		
		//set the initial state
		Init();
	}	
	
	
	void OnDestroy(){
		if(!Dispatcher.Instance){
			//this is a return if the app is quitting
			return;
		}
		
		//unregister events
		Dispatcher.Instance.CarBought -= CarBought;
		// Must mirror the subscriptions in Start so each handler is removed exactly once.
		switch(purchase){
			case 0:
				Dispatcher.Instance.TireBought -= TireBought;
				break;
			case 1:
				Dispatcher.Instance.ColorBought -= ColorBought;
				break;
			case 2:
				Dispatcher.Instance.SpeedUpgraded -= SpeedUpgraded;
				break;
			case 3:
				Dispatcher.Instance.BrakesUpgraded -= BrakesUpgraded;
				break;
			case 4:
				Dispatcher.Instance.HandlingUpgraded -= HandlingUpgraded;
				break;
		}
		Dispatcher.Instance.CarRefreshed -= CarRefreshed;
	}
	

	void CarRefreshed(){
		carRefreshed = true;
		Init();
	}
	
	
	void CarBought(int carId_){
		carBought = true;
	}
	
	void ColorBought(int oldColId_, int colId_){
		colorBought = true;
		
		// The old selection is cleared before the new one is checked, so when the old and new ids
		// are equal the item ends up highlighted.
		if(modId == oldColId_){
			//hide all
			custLock.enabled = false;
			highlight.enabled = false;
		}
		if(colId_ == modId){
			//show highlight
			custLock.enabled = false;
			highlight.enabled = true;
		}
	}
	
	void TireBought(int oldTirId_, int tirId_){
		tireBought = true;
		
		// Same order as colours: clear the old tire first, then highlight the new one.
		if(modId == oldTirId_){
			//hide all
			custLock.enabled = false;
			highlight.enabled = false;
		}
		if(modId == tirId_){
			//show highlight
			custLock.enabled = false;
			highlight.enabled = true;
		}
	}
	
	void SpeedUpgraded(bool full_, int level_){
		speedUpgraded = true;
		
		// For upgrades the lock image marks a maxed stat rather than a locked item.
		if(full_){
			//show lock image when speed is fully upgraded
			custLock.enabled = true;
		}
		else{
			//hide lock image while speed can still be upgraded
			custLock.enabled = false;
		}
	}
	
	void BrakesUpgraded(bool full_, int level_){
		brakesUpgraded = true;
		
		if(full_){
			//show lock image when brakes are fully upgraded
			custLock.enabled = true;
		}
		else{
			//hide lock image while brakes can still be upgraded
			custLock.enabled = false;
		}
	}
	
	void HandlingUpgraded(bool full_, int level_){
		handlingUpgraded = true;
		
		if(full_){
			//show lock image when handling is fully upgraded
			custLock.enabled = true;
		}
		else{
			//hide lock image while handling can still be upgraded
			custLock.enabled = false;
		}
	}
	
	
	void Init(){
		// Purchase values 2 to 4 are upgrades; a level of 2 counts as maxed and shows the lock.
		if(purchase > 1){
			//if this is an upgrade and the param's level is at max then disable the upgrade mod
			if(Manager.Instance.GetParamLevel(purchase) == 2){
				custLock.enabled = true;
			}
			else{
				custLock.enabled = false;
			}
		}
		else{
			//this is not an upgrade so it's a color or tire change method
			if(purchase == 1){
				//set the cube color to current car color
				renderer.material.color = cols[Manager.Instance.GetCarId()];
			}
			
			//set a starting state.  0 locked, 1 unlocked, 2 highlighted
			switch(Manager.Instance.GetParamState(purchase,modId)){
				// States from the manager: 0 locked, 1 unlocked, 2 selected; any other value
				// leaves both renderers unchanged.
				case 0:
					//locked
					custLock.enabled = true;
					highlight.enabled = false;
					break;
				case 1:
					//unlocked but not set
					custLock.enabled = false;
					highlight.enabled = false;
					break;
				case 2:
					//highlighted
					custLock.enabled = false;
					highlight.enabled = true;
					break;
			}
		}
	}
	
	void OnMouseUp(){
		// Upgrades and selections go to different manager calls; the visuals update later through
		// the dispatcher events.
		if(purchase >= 2){
			//if this is an upgrade then purchase the upgrade
			Manager.Instance.UpgradeParam(purchase);
		}
		else{
			//set an unlocked color or tire
			Manager.Instance.SetCarParam(purchase,modId);
		}
	}
	
}
