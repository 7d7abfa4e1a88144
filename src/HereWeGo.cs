/*
 * When the player enters this trigger, plays this object's sound and, after 0.4 s, slides the
 * object over 0.47 s from where it stands to where the player stood on entry. It then drops the
 * object to y = -5. The BoxCollider is disabled as the run begins.
 */
using System.Collections;
using UnityEngine;

public class hereWeGo : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))  // Assurez-vous que le joueur a le Tag "Player"
        {
            GetComponent<AudioSource>().Play();
            StartCoroutine(RunToPlayerPosition());
        }
    }

    IEnumerator RunToPlayerPosition()
    {
        // The target is captured once, so the player moving afterward does not change where the
        // object goes.
        Vector3 playerPosition = GameObject.FindWithTag("Player").transform.position;
        Vector3 startPosition = transform.position;
        float duration = 0.47f;
        float elapsedTime = 0f;
        float closeEnough = 0.01f;
        GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.4f);
        while (elapsedTime < duration)
        {
            transform.position = Vector3.Lerp(startPosition, playerPosition, elapsedTime / duration);

            if (Vector3.Distance(transform.position, playerPosition) < closeEnough)
            {
                break;
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = new Vector3(transform.position.x, -5f, transform.position.z);
    }
}
