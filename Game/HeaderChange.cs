/*
 * Calls Organiser.Instance.HeaderChange whenever a collider whose root object is tagged Player
 * enters this trigger.
 */
using UnityEngine;

public class HeaderChange : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.transform.root.tag == "Player")
        {
            Organiser.Instance.HeaderChange();
        }

    }

}
