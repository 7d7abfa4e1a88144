/*
 * Sets isActivated on the /Slenderman SlendermanEnemy to true when a Player-tagged collider enters
 * this trigger.
 */
using UnityEngine;

public class ActivateSlender : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
			Debug.Log("Slenderman activated");
			GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = true;
		}
	}
}
