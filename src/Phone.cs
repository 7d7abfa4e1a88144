/*
 * Shows an E prompt while the player looks at a phone within rayDistance, and on E plays a sound
 * and disables the phone's BoxCollider. As in Cartridge, a static currentLookedAt lets only the
 * targeted instance, or any instance when none is targeted, run the raycast logic, so a single
 * prompt shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
    public Image keyPromptImage;
    public AudioSource keyCollectSound;
    public float rayDistance = 3f;
    static Phone currentLookedAt;

    void Update()
    {
        if (Camera.main == null)
            return;

        // Si on regarde pas déjà un autre téléphone ou si c'est ce téléphone
        if (currentLookedAt == null || currentLookedAt == this)
        {
            RaycastHit hit;

            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, rayDistance))
            {
                Phone newPhone = hit.collider.GetComponent<Phone>();

                if (newPhone != null)  // On regarde un téléphone
                {
                    // Hides the prompt of a previously targeted phone before switching to the new
                    // one.
                    if (currentLookedAt != null && currentLookedAt != newPhone)
                        currentLookedAt.HidePrompt();

                    currentLookedAt = newPhone;
                    currentLookedAt.ShowPrompt();

                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        currentLookedAt.OnPhoneCollected();
                    }
                }
                else if (currentLookedAt != null)  // On regarde plus un téléphone
                {
                    currentLookedAt.HidePrompt();
                    currentLookedAt = null;
                }
            }
            else if (currentLookedAt != null)  // Le raycast touche plus rien
            {
                currentLookedAt.HidePrompt();
                currentLookedAt = null;
            }
        }
    }

    void ShowPrompt()
    {
        if (keyPromptImage != null)
            keyPromptImage.enabled = true;
    }

    void HidePrompt()
    {
        if (keyPromptImage != null)
            keyPromptImage.enabled = false;
    }

    void OnPhoneCollected()
    {
        if (keyCollectSound != null)
            keyCollectSound.Play();
        // Disabling the BoxCollider takes it out of raycasts, so a phone whose only collider it is
        // can no longer be targeted.
        GetComponent<BoxCollider>().enabled = false;
        HidePrompt();
        // Clearing the shared target frees the raycast logic for every instance on the next frame.
        currentLookedAt = null;
    }
}
