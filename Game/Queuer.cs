/*
 * When an object whose root is tagged Player enters this trigger, passes type and num to
 * Generator.Queue.
 */
using UnityEngine;
using System.Collections;

public class Queuer : MonoBehaviour {

	[SerializeField]
	private int type;
	
	[SerializeField]
	private int num;

	void OnTriggerEnter(Collider other)
	{

		if(other.transform.root.tag == "Player")
			Generator.Instance.Queue(type, num);

	}

}
