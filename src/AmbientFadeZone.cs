/*
 * Each frame, measures how far the player is from the nearest point of a box zone and turns that
 * into a 0 to 1 value that drives two things: the volume of two ambient sources and the flicker of
 * a flashlight. Inside the box both volumes sit at their minimums. Outside it they rise linearly
 * and reach their maximums at fadeDistance. The flashlight's resting intensity is read once in
 * Awake, and it is restored when the player is far enough away or leaves the trigger.
 */
using UnityEngine;

public class AmbientFadeZone : MonoBehaviour
{
    public Transform player;
    public AudioSource ambientSource;
    public AudioSource ambientSource2;
    public BoxCollider fadeZone;
    public float fadeDistance = 10f;
    public float minVolume = 0.4f;
    public float minVolume2 = 0.25f;
    public float maxVolume = 1f;
    public float maxVolume2 = 0.5f;
    private bool hasTriggered;
    public bool isFlickering = false;
    /// <summary>
    /// Flicker ranges are blended away from this value, so a null flashlight at Awake leaves it at
    /// zero.
    /// </summary>
    private float originalIntensity;
    public float minIntensity = 0.05f;
    public float maxIntensity = 0.3f;
    public float flickerSpeed = 0.05f;
    private float flickerTimer = 0f;
    public Light flashlight;

    void Awake()
    {
        if (flashlight != null)
        {
            originalIntensity = flashlight.intensity;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && flashlight != null)
        {
            isFlickering = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && flashlight != null)
        {
            // Reset la flashlight à son intensité normale quand on sort du trigger
            isFlickering = false;
            flashlight.intensity = originalIntensity;
        }
    }
    void Update()
    {
        // ClosestPoint returns the player's own position when the player is inside the box, so the
        // distance there is 0 and t is 0.
        Vector3 closestPoint = fadeZone.ClosestPoint(player.position);
        float distance = Vector3.Distance(player.position, closestPoint);

        // Calcul normalisé entre 0 (proche) et 1 (loin)
        float t = Mathf.Clamp01(distance / fadeDistance);
        if (flashlight != null)
        {
            // Example: with fadeDistance 10 and the player 4 units away, t = 0.4 and flickerFactor
            // = 0.6, and outside the box the first volume is Lerp(0.4, 1, 0.4) = 0.64.
            float flickerFactor = 1f - t;
            float targetMinIntensity = Mathf.Lerp(originalIntensity, minIntensity, flickerFactor);
            float targetMaxIntensity = Mathf.Lerp(originalIntensity, maxIntensity, flickerFactor);
            // flickerFactor at or below 0.01 means t is at least 0.99 (9.9 units with fadeDistance
            // 10), so the light is held at its original intensity instead of flickering.
            if (flickerFactor > 0.01f)
            {
                flickerTimer += Time.deltaTime;
                // flickerTimer throttles changes, so a new random intensity is picked once every
                // flickerSpeed seconds rather than every frame.
                if (flickerTimer >= flickerSpeed)
                {
                    flashlight.intensity = Random.Range(targetMinIntensity, targetMaxIntensity);
                    flickerTimer = 0f;
                }
            }
            else
            {
                flashlight.intensity = originalIntensity;
            }
        }
        // Si le joueur est dans la zone, volume minimal
        if (fadeZone.bounds.Contains(player.position))
        {
            ambientSource.volume = minVolume;
            ambientSource2.volume = minVolume2;
        }
        else
        {
            // Interpolation linéaire
            ambientSource.volume = Mathf.Lerp(minVolume, maxVolume, t);
            ambientSource2.volume = Mathf.Lerp(minVolume2, maxVolume2, t);
        }
    }
}
