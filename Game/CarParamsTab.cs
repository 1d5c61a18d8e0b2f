using UnityEngine;

/// <summary>
/// Tab button that opens its own submenu and closes the others.
/// </summary>
public class CarParamsTab : MonoBehaviour {
	
	[SerializeField]
	GameObject subMenu;
	
	[SerializeField]
	Renderer cover; //screen size plane that covers up background, puts all focus on the UI
	
	[SerializeField]
	CarParamsTab[] carParams; //array of all submenus, so we can hide when any menu opens
	
	[SerializeField]
	int index; //the index of this param in the carParams list
	
	string[] paramNames = new string[3]{
		"tires","color","engine"
	};
	
	//private methods *****************
	
	void OnMouseUp(){
		// The index also picks the analytics name, so it must stay within 0 to 2.
		Analytics.Instance.LogClick("Param : "+paramNames[index]);
		//hide all submenus
		foreach (CarParamsTab carParam in carParams) {
			carParam.HideSubMenu();
		}
		
		ShowSubmenu();
	}
	
	void ShowSubmenu(){
		cover.enabled = true;
		subMenu.SetActive(true);
	}
	
	public void HideSubMenu(){
		cover.enabled = false;
		subMenu.SetActive(false);	
	}
	
}
