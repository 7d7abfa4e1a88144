using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Any of Enter, Space, Z or X starts the game; Escape quits.
/// </summary>
public class titleScreen : MonoBehaviour
{

    void Update()
    {
        // Check if the Enter key is pressed
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OpenScene();
        }

        // Check if the Space key is pressed
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            OpenScene();
        }

        // Check if the Z key is pressed
        else if (Input.GetKeyDown(KeyCode.Z))
        {
            OpenScene();
        }

        // Check if the X key is pressed
        else if (Input.GetKeyDown(KeyCode.X))
        {
            OpenScene();
        }

        // Check if the Esc key is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Has no effect in the editor, where only the log line shows.
            Application.Quit();
            Debug.Log("Game closed");
        }
        
    }

    private void OpenScene()
        {
            SceneManager.LoadScene("Game"); // Start game
        }
}
