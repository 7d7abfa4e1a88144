/*
 * Handles doors that the player works by looking at them within rayDistance and pressing E. A
 * static lookedAtDoor lets only one door react per frame. The static hasKey is set by
 * key.OnKeyCollected and cleared in Globals.Start, and it decides what E does. Without the key,
 * the first press plays sfx_ahCaliss; 3 s later it starts the chase, raises the /activateSlender
 * trigger and places the key at one of eight preset positions. With the key, the door swings 90
 * degrees over 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Door : MonoBehaviour
{
    public bool isOpen = false;
    public int doorID = 0;
    private Vector3 targetRotation;
    public Image doorMessage;
    public static bool hasKey = false;
    public float rayDistance = 3f;
    static Door lookedAtDoor;
    private bool alreadyOpened = false;
    public AudioSource sfx;
    public AudioClip sfx_ahCaliss;
    public AudioClip sfx_door;
    public GameObject key;
    public bool sfx_ahCaliss_played = false;
    void Update()
    {
        if (Camera.main != null)
        {
            if (lookedAtDoor == null || lookedAtDoor == this)
            {
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, rayDistance))
                {
                    // Overwritten with whatever was hit, possibly null, which frees the lock for
                    // other doors when this one is not targeted.
                    lookedAtDoor = hit.collider.GetComponent<Door>();

                    if (lookedAtDoor == this)
                    {
                        // Montrer le message si la porte n'est pas encore ouverte
                        if (!alreadyOpened)
                            doorMessage.enabled = true;
                        // sfx_ahCaliss_played limits the locked-door reaction to a single press
                        // per door.
                        if (!hasKey && !sfx_ahCaliss_played && Input.GetKeyDown(KeyCode.E))
                        {
                            sfx.clip = sfx_ahCaliss;
                            sfx.Play();
                            StartCoroutine(HorrorStartedDelay());
                            sfx_ahCaliss_played = true;
                        }
                        if (hasKey && !isOpen && Input.GetKeyDown(KeyCode.E))
                        {
                            Open();
                            alreadyOpened = true;
                        }
                    }
                    else
                        doorMessage.enabled = false;
                }
                else
                {
                    doorMessage.enabled = false;
                    if (lookedAtDoor == this)
                        lookedAtDoor = null;
                }
            }
        }
    }

    public void Open()
    {
        // Requires the key and a closed door; isOpen is set when the coroutine starts, so later
        // calls do nothing.
        if (!isOpen && hasKey)
            StartCoroutine(OpenDoor());
    }

    IEnumerator OpenDoor()
    {
        float elapsedTime = 0f;
        isOpen = true;
        float duration = 1.5f;
        sfx.clip = sfx_door;
        sfx.Play();
        Vector3 initialRotation = transform.eulerAngles;
        // doorID 0 swings +90 degrees around y and 1 swings -90 degrees; any other ID leaves
        // targetRotation at its previous value, which is zero on the first run.
        if (doorID == 0)
            targetRotation = initialRotation + new Vector3(0, 90, 0);
        if (doorID == 1)
            targetRotation = initialRotation + new Vector3(0, -90, 0);

        while (elapsedTime < duration)
        {
            // Example: at 0.75 s of 1.5 s, t = 0.5, so a door starting at y = 0 with doorID 0
            // stands at 45 degrees.
            transform.eulerAngles = Vector3.Lerp(initialRotation, targetRotation, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target, since the loop stops before t reaches 1.
        transform.eulerAngles = targetRotation;
    }
    IEnumerator HorrorStartedDelay()
    {
        yield return new WaitForSeconds(3f);
        GameObject.Find("/activateSlender").transform.position = new Vector3(GameObject.Find("/activateSlender").transform.position.x, 5, GameObject.Find("/activateSlender").transform.position.z);
        GameObject.Find("/Character/Main Camera").GetComponent<AudioSource>().Play();
        GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = true;
        
        var positions = new Vector3[]
        {
            new Vector3(55.36f, 3.201f, 215.274f),
            new Vector3(44.446f, 1.656f, 125.799f),
            new Vector3(63.549f, 4.685f, 148.749f),
            new Vector3(140.111f, 4.89f, 98.56f),
            new Vector3(180.396f, 0.634f, 94.125f),
            new Vector3(161.84f, 1.426f, 36.438f),
            new Vector3(197.1f, 2.797f, 116.94f),
            new Vector3(150.789f, 4.017f, 124.937f)
        };
        // Integer Random.Range excludes its upper bound, so any index from 0 to 7 can be picked.
        key.transform.position = positions[Random.Range(0, positions.Length)];
    }
}
