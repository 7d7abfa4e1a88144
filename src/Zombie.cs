using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first trigger entry only arms it; every later entry drops it to y=0.4 and starts a lunge.
/// </summary>
public class Zombie : MonoBehaviour
{
    public bool eventTriggered = false;
    void OnTriggerEnter(Collider other)
    {
        // Any collider counts, not just the player, and each re-entry starts another lunge, so
        // overlapping coroutines can fight over the position.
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
    }
}
