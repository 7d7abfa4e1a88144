using UnityEngine;
using UnityEngine.Rendering.PostProcessing;  // Post-processing namespace
using UnityEngine.SceneManagement;  // Required for scene management

/// <summary>
/// Stalks the hero by teleporting around it on a fixed schedule, warps the view while on screen and
/// loads the game-over scene on contact. While not activated it is parked far away instead of being
/// disabled.
/// </summary>
public class SlendermanEnemy : MonoBehaviour
{
    // Serialized fields to assign in the Inspector
    [Header("References")]
    public Transform hero; // Assign the hero GameObject
    public Camera heroCamera; // Assign the hero's Camera
    public PostProcessVolume postProcessVolume; // Assign the PostProcessVolume in the scene
    public AudioSource sfx; // Assign the AudioSource in the Inspector

    public AudioClip RAWR; // Assign the audio clip in the Inspector
    public AudioClip ahNonJsuisMort; // Assign the audio clip in the Inspector

    public bool isActivated = false; // Activation flag

    [Header("Spawn Settings")]
    public float minDistance = 8f; // Minimum spawn distance from hero
    public float maxDistance = 18f; // Maximum spawn distance from hero
    public float moveInterval = 4.9f; // Time between teleports

    [Header("Timing")]
    public float visibleTime = 3.0f; // Time the enemy stays visible
    
    /// <summary>
    /// Set by Disappear when the enemy was still on screen, so the next teleport rejects any
    /// in-view spot; cleared after every teleport.
    /// </summary>
    private bool forceSpawnOutOfView = false;  // Force outside-view next summon

    // Post-processing
    private LensDistortion lensDistortion;  // Lens distortion effect from post-processing

    public bool wasInView = false;  // Store whether the enemy was in the camera view
    /// <summary>
    /// Counts FixedUpdate steps, not rendered frames, so the distortion rate follows the physics
    /// timestep.
    /// </summary>
    private int distortionFrameCounter = 0; // Counter to apply distortion every 4 frames

    void Awake()
    {
        // Initialize post-processing effect if postProcessVolume is assigned
        if (postProcessVolume != null)
        {
            // Leaves lensDistortion null if the profile has no Lens Distortion; every later use
            // checks for null.
            postProcessVolume.profile.TryGetSettings(out lensDistortion);
        }
    }

    void Start()
    {
        // The interval is read once here, so changing moveInterval at runtime has no effect on the
        // schedule.
        InvokeRepeating(nameof(TeleportAroundHero), 1f, moveInterval);
    }

    void Update()
    {
        if (!isActivated)
        {
            // Repeated every frame, which also undoes any teleport made before activation.
            transform.position = new Vector3(1000, 1000, 1000); // Move enemy out of sight when not activated
            // Parked away counts as going out of view, so the distortion stops with the enemy.
            if (wasInView && lensDistortion != null)
                lensDistortion.intensity.value = 0f;
            wasInView = false;
            return;
        }

        if (hero != null)
        {
            // Keeps its own height so it only turns around the vertical axis.
            transform.LookAt(new Vector3(hero.position.x, transform.position.y, hero.position.z));
        }

        // Check if the enemy is within the camera's view
        bool isInView = IsPointInCameraView(transform.position);

        // Trigger lens distortion effect when the enemy comes into view
        if (isInView && !wasInView)
        {
            // Enemy has come into view, apply distortion
            wasInView = true;
            // Make lens distortion visible
            if (lensDistortion != null)
            {
                // Only enables the override; the value stays as it was until FixedUpdate writes a
                // new one, so the first random distortion shows after four steps.
                lensDistortion.intensity.overrideState = true;
            }
            distortionFrameCounter = 0;  // Reset the frame counter when the enemy comes into view
        }
        else if (!isInView && wasInView)
        {
            // Enemy has gone out of view, reset distortion
            wasInView = false;
            if (lensDistortion != null)
            {
                lensDistortion.intensity.value = 0f;
            }
        }
    }

    void FixedUpdate()
    {
        // Apply random lens distortion every 4 frames when the enemy is in view
        if (wasInView && lensDistortion != null)
        {
            distortionFrameCounter++;
            if (distortionFrameCounter >= 4)  // Apply distortion every 4 frames
            {
                // Randomize lens distortion intensity between -40 and 40
                lensDistortion.intensity.value = Random.Range(-40f, 40f);

                distortionFrameCounter = 0;  // Reset the frame counter after applying the distortion
            }
        }
    }

    void TeleportAroundHero()
    {
        if (!isActivated)
        {
            transform.position = new Vector3(1000, 1000, 1000); // Move enemy out of sight when not activated
            return;
        }

        Vector3 targetPosition;
        // Loops with no retry limit: if the ground raycast never hits, or every hit is in view
        // while forcing out-of-view, this never returns and the game freezes.
        while (true)  // Keep looping until a valid position is found
        {
            // Normalizing gives a unit direction, so the distance alone sets the ring radius, e.g.
            // 8 to 18 units away.
            Vector2 randomCircle = Random.insideUnitCircle.normalized;
            float distance = Random.Range(minDistance, maxDistance);

            // Set a random position around the hero within the specified min-max range
            targetPosition = hero.position + new Vector3(randomCircle.x, 0, randomCircle.y) * distance;

            // Check if the target position is valid by raycasting down from a high point
            RaycastHit groundHit;
            // Casts down from y=1000, so ground above that height is not found.
            if (Physics.Raycast(new Vector3(targetPosition.x, 1000f, targetPosition.z), Vector3.down, out groundHit, Mathf.Infinity, LayerMask.GetMask("Default", "Terrain")))  // "Terrain" is a specific layer
            {
                targetPosition = groundHit.point;  // Set slender Y position to match hit point (ground)
                bool isInView = IsPointInCameraView(targetPosition);
                if (forceSpawnOutOfView && isInView)
                {
                    continue; // Retry the loop until a valid position outside the camera is found
                }
                else
                {
                    break; // Valid position outside the camera or ground hit
                }
            }
        }

        transform.position = targetPosition;

        // Check if the enemy is in camera view after spawning
        if (IsPointInCameraView(transform.position))
        {
            Debug.Log("👻 Enemy appeared within camera view!");
            float distanceToHero = Vector3.Distance(transform.position, hero.position);

            Debug.Log($"👻 Distance to hero: {distanceToHero}");

            // Can pass because the spawn point is ground height, so slopes add to the
            // straight-line distance beyond maxDistance.
            if (distanceToHero <= 21f)
            {
                sfx.clip = RAWR;
                sfx.Play(); // Play audio if the enemy is close
            }
        }

        // Reset forced spawn flag
        forceSpawnOutOfView = false;

        // Set a timer to stay visible before disappearing
        Invoke(nameof(Disappear), visibleTime);
    }

    void Disappear()
    {
        if (IsPointInCameraView(transform.position))
        {
            Debug.Log("👻 Enemy disappeared within camera view!");
            // Does not hide the enemy; it stays where it is until the next teleport.
            forceSpawnOutOfView = true; // Only force if enemy was visible
        }
    }

    // Function that checks if the enemy is within the camera's view
    bool IsPointInCameraView(Vector3 point)
    {
        Vector3 viewportPoint = heroCamera.WorldToViewportPoint(point);
        // z > 0 excludes points behind the camera, which would otherwise map to mirrored viewport
        // coordinates. Only the centre point is tested, so a partly visible body counts as out of
        // view.
        return viewportPoint.z > 0 && viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Load game over scene
            SceneManager.LoadScene("GameOver");
        }
    }
}
