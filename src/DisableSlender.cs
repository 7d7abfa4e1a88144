/*
 * When the player enters this trigger, deactivates the /Slenderman enemy; after 0.2 s it zeroes
 * the lens distortion intensity on the assigned post-process profile and clears the enemy's
 * wasInView flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Rendering.PostProcessing;

public class DisableSlender : MonoBehaviour
{
    public PostProcessVolume postProcessVolume;
    private LensDistortion lensDistortion;

    void Awake()
    {
        if (postProcessVolume != null)
        {
            // If the profile has no LensDistortion, the field stays null and the coroutine skips
            // both the reset and the wasInView change.
            postProcessVolume.profile.TryGetSettings(out lensDistortion);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Slenderman deactivated");
            GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = false;
            StartCoroutine(DisableLensDistortion());
        }
    }
    IEnumerator DisableLensDistortion()
    {
        if (lensDistortion != null)
        {
            yield return new WaitForSeconds(0.2f);
            lensDistortion.intensity.Override(0f);
            lensDistortion.intensity.value = 0f;

            GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().wasInView = false;
        }
    }
} 
