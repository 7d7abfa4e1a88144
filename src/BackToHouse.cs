/*
 * Ends the game when any collider enters this trigger after all four cassette flags and
 * JouedToutePogned on /Globals are set. Finito deactivates the enemy, stops the camera audio and
 * plays this object's own AudioSource. After 6.8 s it shows the black screen, silences the other
 * sources and plays audioClip on that same source. After 8.4 s more it loads TitleScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class BackToHouse : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip audioClip;
    public GameObject blackScreenSprite;
    public bool onceIfPossibleTabarnak;
    void OnTriggerEnter(Collider other)
    {
        if (GameObject.Find("/Globals").GetComponent<Globals>().cassette1 && GameObject.Find("/Globals").GetComponent<Globals>().cassette2 && GameObject.Find("/Globals").GetComponent<Globals>().cassette3 && GameObject.Find("/Globals").GetComponent<Globals>().cassette4 && GameObject.Find("/Globals").GetComponent<Globals>().JouedToutePogned && !onceIfPossibleTabarnak)
        {
            StartCoroutine(Finito());
        }
    }
    IEnumerator Finito()
    {
        if (onceIfPossibleTabarnak)
        {
            yield break;
        }
        // The flag is set at the start of the coroutine, and both the trigger and Finito check it,
        // so repeated entries start the sequence at most once.
        onceIfPossibleTabarnak = true;
        GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = false;
        GameObject.Find("/Character/Main Camera").GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(6.8f);
        blackScreenSprite.SetActive(true);
        GameObject.Find("/Character/Main Camera/Point Light").GetComponent<AudioSource>().Stop();
        GameObject.Find("/Character").GetComponent<AudioSource>().enabled = false;
        GetComponent<AudioSource>().clip = audioClip;
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(8.4f);
        SceneManager.LoadScene("TitleScreen");
    }
}
