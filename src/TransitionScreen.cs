/*
 * Escape quits, and any other key press loads the Main scene; Escape is checked first because it
 * also sets anyKeyDown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionScreen : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        else if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("Main");
        }
    }
}
