/*
 * Every 0.1 seconds, switches light r between intensities 0.5 and 3 and light b between 3 and 0.5.
 */
using UnityEngine;
using System.Collections;

public class PoliceSiren : MonoBehaviour {

	[SerializeField]
	private Light r;
	
	[SerializeField]
	private Light b;

	void Start () {
		
		StartCoroutine(StartSiren());

	}

	IEnumerator StartSiren()
	{

		while(true)
		{

			if(r.intensity == 0.5f)
				r.intensity = 3;
			else
				r.intensity = 0.5f;
			
			if(b.intensity == 3)
				b.intensity = 0.5f;
			else
				b.intensity = 3;

			yield return new WaitForSeconds(0.1f);
		
		}

	}
	
}
