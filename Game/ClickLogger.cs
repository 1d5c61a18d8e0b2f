/*
 * Logs this object's configured click name to Analytics when a mouse click on it is released.
 */
using UnityEngine;

public class ClickLogger : MonoBehaviour {

	[SerializeField]
	private string clickName;

	void OnMouseUp() {
		Analytics.Instance.LogClick(clickName);
	}
}
