/*
 * Starts MainLevel by scene name or quits; Application.Quit does nothing inside the Editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainmenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadScene("MainLevel");
    }
    public void quit()
    {
        Application.Quit();
    }
}
