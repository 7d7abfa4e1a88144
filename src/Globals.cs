/*
 * Holds the scene-wide progress flags that Cartridge sets and BackToHouse reads, and runs some
 * scene chores. Escape returns to TitleScreen, and a coroutine toggles the red dot every 0.7 s.
 * Start also resets the static Door.hasKey, because static fields keep their values across scene
 * loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Globals : MonoBehaviour
{
    public AudioSource sfx;
    public AudioClip sfx_onsenva;
    public bool JouedToutePogned = false;
    public bool cassette1 = false;
    public bool cassette2 = false;
    public bool cassette3 = false;
    public bool cassette4 = false;
    public int nbCartridge = 0;

    void Start()
    {
        StartCoroutine(FlashRedDotEverySecond());
        Door.hasKey = false;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("TitleScreen");
        }
    }
    void FixedUpdate()
    {
        // JouedToutePogned is set in the coroutine's first step, which runs inside StartCoroutine
        // before it returns, so the sequence starts only once after all four cassettes are
        // collected.
        if (cassette1 && cassette2 && cassette3 && cassette4 && JouedToutePogned == false)
        {
            StartCoroutine(TouteCassette());
        }
    }
    IEnumerator TouteCassette()
    {
        JouedToutePogned = true;
        GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = false;
        GameObject.Find("/Mario Pre Posed").transform.position = new Vector3(234.6f, -0.011f, 219.18f);
        sfx.clip = sfx_onsenva;
        sfx.Play();
        // The enemy stays inactive for 7.5 s while sfx_onsenva plays, and is then reactivated.
        yield return new WaitForSeconds(7.5f);
        GameObject.Find("/Slenderman").GetComponent<SlendermanEnemy>().isActivated = true;
    }
    IEnumerator FlashRedDotEverySecond()
    {
        // Found once: Find returns no inactive object, so it could not find the dot while hidden.
        GameObject reddot = GameObject.Find("/Canvas/cam ui/reddot");
        while (true)
        {
            yield return new WaitForSeconds(0.7f);
            reddot.SetActive(!reddot.activeSelf);
        }
    }
}
