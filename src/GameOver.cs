/*
 * On start, waits 2 s and moves /Slenderman to (1111, 1111, 1111); it then waits 2.4 s, plays this
 * object's AudioSource, and loads TitleScreen 5 s later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameOver : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(GameOverSequence());
    }
    IEnumerator GameOverSequence()
    {
        yield return new WaitForSeconds(2f);
        GameObject.Find("/Slenderman").transform.position = new Vector3(1111f, 1111f, 1111f);
        yield return new WaitForSeconds(2.4f);
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene("TitleScreen");
    }
}
