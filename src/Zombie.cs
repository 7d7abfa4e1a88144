using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's first trigger entry only arms it; every later entry outside a lunge drops it to
/// y=0.4 and starts one.
/// </summary>
public class Zombie : MonoBehaviour
{
    public bool eventTriggered = false;
    private bool isLunging = false;
    void OnTriggerEnter(Collider other)
    {
        // Only the player counts, and an entry during a lunge starts no second one, so no two
        // coroutines fight over the position.
        if (!other.CompareTag("Player") || isLunging)
            return;
        if (eventTriggered == false )
        {
            eventTriggered = true;
        }
        else
        {
            // Set the zombie's y position to 0.4f
            transform.position = new Vector3(transform.position.x, 0.4f, transform.position.z);

            // Start a coroutine to move the zombie forward for 1.5 seconds
            StartCoroutine(MoveForwardForSeconds(1.5f));
        }
    }

    IEnumerator MoveForwardForSeconds(float seconds)
    {
        // Assumes an AudioSource on the same object; without one this throws and the lunge never
        // runs.
        GetComponent<AudioSource>().Play();
        isLunging = true;

        // Get the original position of the zombie
        Vector3 originalPosition = transform.position;
        
        // Calculate the new position 70 units along the forward direction
        Vector3 forwardPosition = originalPosition + transform.forward * 70f;

        // Track the elapsed time
        float elapsedTime = 0f;

        // Smoothly move the zombie forward over the set duration
        while (elapsedTime < seconds)
        {
            // Interpolate between the original and forward positions based on elapsed time
            transform.position = Vector3.Lerp(originalPosition, forwardPosition, elapsedTime / seconds);
            
            // Increment elapsed time
            elapsedTime += Time.deltaTime;
            
            // Wait for the next frame
            yield return null;
        }

        // Ensure the zombie reaches the forward position at the end
        transform.position = forwardPosition;
        isLunging = false;
    }
}
