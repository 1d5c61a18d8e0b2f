/*
 * Reports each pass through this trigger to Organiser.Instance.IncrementLap, keyed by the root tag
 * of the entering collider; only Player, JA, FE, LA and LO are passed on, and any other tag is
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lapper : MonoBehaviour
{
    private static Dictionary<string, int> lapCount;

	private void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.transform.root.tag;
        switch(tag)
        {
            case "Player":
            case "JA":
            case "FE":
            case "LA":
            case "LO":
                Organiser.Instance.IncrementLap(tag);
                break;
        }
    }
}
