/*
 * A trigger zone that sets the entering player's targetTransmission to this zone's
 * pairedTransmission and clears it on exit; PlayerControl reads corners and elem.
 */
using UnityEngine;

public class Transmission : MonoBehaviour
{
    public Transform pairedTransmission;
    public Transform[] corners;
    public int elem;

    void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("Player"))
            col.GetComponent<PlayerControl>().targetTransmission = pairedTransmission;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
            col.GetComponent<PlayerControl>().targetTransmission = null;
    }
}
