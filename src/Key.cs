using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single pickup that grants the door key when E is pressed while aiming at it within rayDistance.
/// </summary>
public class key : MonoBehaviour
{
    public Image keyPromptImage;   // UI Image for the key prompt
    public AudioSource keyCollectSound; // Sound when key is collected

    public float rayDistance = 3f; // Distance of the raycast

    private bool isLookedAt = false; // Flag to check if the key is looked at

    void Update()
    {
        isLookedAt = false; // Reset at every frame
        RaycastHit hit;

        // Cast the ray from the camera
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, rayDistance))
        {
            // If the ray hits this key object
            if (hit.collider.gameObject == this.gameObject)
            {
                isLookedAt = true;

                // If the player presses E, collect the key
                if (Input.GetKeyDown(KeyCode.E))
                {
                    OnKeyCollected();
                }
            }
        }

        // Toggle UI based on whether the key is looked at
        if (keyPromptImage != null)
        {
            keyPromptImage.enabled = isLookedAt;
        }
    }

    void OnKeyCollected()
    {
        Debug.Log("Key collected!");
        GetComponent<AudioSource>().Play();
        // Static flag shared by every Door. Globals clears it on scene start.
        Door.hasKey = true;
        // Dropped 5 units rather than destroyed, so this Update keeps running.
        transform.position = new Vector3(transform.position.x, -5, transform.position.z);

    }
}
