/*
 * Lets the player pick up one of four cassettes by looking at it within rayDistance and pressing
 * E. Every instance raycasts from the main camera each frame. A static currentLookedAt lets only
 * the instance that owns the current target, or any instance when nothing is targeted, update the
 * target, which keeps a single prompt shown. Collecting sets the matching cassette flag on
 * /Globals, plays a sound and lowers the object to y = -50.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cartridge : MonoBehaviour
{
    public Image keyPromptImage;
    public AudioSource keyCollectSound;
    public float rayDistance = 11f;
    bool isCollected = false;
    public int cartID;
    /// <summary>
    /// Shared by all instances; null means no cassette is currently targeted.
    /// </summary>
    static Cartridge currentLookedAt;

    void Update()
    {
        if (Camera.main == null)
            return;

        // Si on regarde pas déjà un autre cartridge ou si c'est ce cartridge
        if (currentLookedAt == null || currentLookedAt == this)
        {
            RaycastHit hit;

            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, rayDistance))
            {
                Cartridge newCartridge = hit.collider.GetComponent<Cartridge>();

                if (newCartridge != null)  // On regarde un cartridge
                {
                    // Hides the prompt of the previously targeted cassette before switching to the
                    // new one.
                    if (currentLookedAt != null && currentLookedAt != newCartridge)
                        currentLookedAt.HidePrompt();

                    currentLookedAt = newCartridge;
                    currentLookedAt.ShowPrompt();

                    if (Input.GetKeyDown(KeyCode.E) && !isCollected)
                    {
                        currentLookedAt.OnCartCollected();
                    }
                }
                else if (currentLookedAt != null)  // On regarde plus un cartridge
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

    void OnCartCollected()
    {
        // This guard runs on the targeted cassette itself, so pressing E again while it is still
        // targeted does nothing.
        if (isCollected)
            return;
        isCollected = true;

        // cartID 1 to 4 maps to cassette1 to cassette4; any other value sets no flag but still
        // marks this cassette as collected.
        if (cartID == 1)
            GameObject.Find("/Globals").GetComponent<Globals>().cassette1 = true;
        if (cartID == 2)
            GameObject.Find("/Globals").GetComponent<Globals>().cassette2 = true;
        if (cartID == 3)
            GameObject.Find("/Globals").GetComponent<Globals>().cassette3 = true;
        if (cartID == 4)
            GameObject.Find("/Globals").GetComponent<Globals>().cassette4 = true;

        Debug.Log("Cassette pogned!");
        if (keyCollectSound != null)
            keyCollectSound.Play();
        // The object is lowered to y = -50 rather than destroyed, keeping its x and z, and stays
        // active.
        transform.position = new Vector3(transform.position.x, -50, transform.position.z);
        HidePrompt();
        // Clearing the shared target lets any instance claim the next look on the following frame.
        currentLookedAt = null;
    }
}
