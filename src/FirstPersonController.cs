/*
 * Drives a first-person player through a CharacterController. Each Update applies mouse look, then
 * movement with gravity, jumping and steep-slope sliding, then camera head bob, and finally picks
 * the footstep clip. Yaw turns the whole body, while pitch turns only the child camera and is
 * clamped to plus or minus 90 degrees. isGrounded is captured at the start of Movement and reused
 * by HeadBob in the same frame, so HeadBob must run after Movement.
 */
using UnityEngine;
[RequireComponent(typeof(CharacterController))]
public class FirstPersonController : MonoBehaviour
{
    public AudioSource sfx;
    public AudioClip walkSound;
    public AudioClip runSound;
    [Header("Movement Settings")]
    public float walkSpeed = 5f;
    public float runSpeed = 9f;
    public float gravity = -9.81f;
    public float jumpHeight = 2f;
    private CharacterController controller;
    private Transform cameraTransform;
    /// <summary>
    /// Accumulated camera pitch in degrees, kept between -90 and 90.
    /// </summary>
    private float xRotation = 0f;
    private Vector3 velocity;
    private bool isGrounded;

    [Header("Mouse Settings")]
    public float mouseSensitivity = 100f;

    [Header("Head Bob Settings")]
    public float bobSpeed = 10f;
    public float bobAmount = 0.05f;
    private float bobTimer = 0f;
    /// <summary>
    /// Camera rest position taken in Start; head bob only offsets its y from this.
    /// </summary>
    private Vector3 originalCameraLocalPos;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        cameraTransform = GetComponentInChildren<Camera>().transform;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        originalCameraLocalPos = cameraTransform.localPosition;
    }

    void Update()
    {
        MouseLook();
        Movement();
        HeadBob();
        bool isMoving = Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0;
        bool isRunning = Input.GetKey(KeyCode.LeftShift) && isMoving;

        if (isMoving)
        {
            AudioClip clipToPlay = isRunning ? runSound : walkSound;
            // Restarts only when the clip changes or playback has ended, so the step sound is not
            // restarted every frame while moving.
            if (sfx.clip != clipToPlay || !sfx.isPlaying)
            {
                sfx.clip = clipToPlay;
                sfx.Play();
            }
        }
        else
        {
            if (sfx.isPlaying)
            {
                sfx.Stop();
            }
        }
    }

    void MouseLook()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        transform.Rotate(Vector3.up * mouseX);
    }

    void Movement()
    {
        isGrounded = controller.isGrounded;

        float currentSpeed = Input.GetKey(KeyCode.LeftShift) ? runSpeed : walkSpeed;

        float moveX = Input.GetAxis("Horizontal");
        float moveZ = Input.GetAxis("Vertical");

        Vector3 move = transform.right * moveX + transform.forward * moveZ;
        controller.Move(move * currentSpeed * Time.deltaTime);

        // Holding a small downward speed while grounded keeps the controller pressed to the ground
        // instead of letting fall speed build up.
        if (isGrounded && velocity.y < 0)
            velocity.y = -2f;

        if (Input.GetButtonDown("Jump") && isGrounded)
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);

        // Gravity is added to the velocity each frame, and the velocity is applied in a second
        // Move, separate from the horizontal input.
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);

        if (isGrounded)
        {
            RaycastHit hit;
            float rayDistance = controller.height / 2 + 0.5f;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, rayDistance))
            {
                // On a surface steeper than slopeLimit, the player is pushed along the normal's
                // horizontal part and downward, scaled by the current speed, so they slide off.
                if (Vector3.Angle(hit.normal, Vector3.up) > controller.slopeLimit)
                {
                    Vector3 slideDirection = new Vector3(hit.normal.x, -hit.normal.y, hit.normal.z);
                    controller.Move(slideDirection * Time.deltaTime * currentSpeed);
                }
            }
        }
    }
    void HeadBob()
    {
        Vector3 inputDir = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

        if (inputDir.magnitude > 0.1f && isGrounded)
        {
            // Running doubles how fast the bob cycles, not its height.
            float speedMultiplier = Input.GetKey(KeyCode.LeftShift) ? bobSpeed * 2f : bobSpeed;

            bobTimer += Time.deltaTime * speedMultiplier;

            cameraTransform.localPosition = new Vector3(
                originalCameraLocalPos.x,
                originalCameraLocalPos.y + Mathf.Sin(bobTimer) * bobAmount,
                originalCameraLocalPos.z
            );
        }
        else
        {
            cameraTransform.localPosition = new Vector3(
                originalCameraLocalPos.x,
                originalCameraLocalPos.y,
                originalCameraLocalPos.z
            );
            // Resetting the timer makes each new bob start from the rest height, since sin(0) = 0.
            bobTimer = 0f;
        }
    }
}
