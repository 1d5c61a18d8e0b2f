using UnityEngine;

/// <summary>
/// Writes the cash balance to every text mesh and updates it whenever cash is spent.
/// </summary>
public class CashDisplayer : MonoBehaviour {
	[SerializeField]
	TextMesh[] tm;
	
	//private methods ********************
	
	void Start(){
		//register to relevant events
		Dispatcher.Instance.CashSpent += CashSpent;
		SetCash();
	}
	
	
	void OnDestroy(){
		// Skipped while quitting, when the dispatcher may already be gone.
		if(!Dispatcher.Instance){
			//this is a return for when the app is quiting
			return;
		}
		
		//unregister events
		Dispatcher.Instance.CashSpent -= CashSpent;
	}
	
	
	void SetCash(){
		for(int a=0;a<tm.Length;a++){
			tm[a].text = Manager.Instance.GetCash().ToString();
		}
	}
	
	
	//event handlers **********************
	
	void CashSpent(){
		SetCash();
	}
	
}
