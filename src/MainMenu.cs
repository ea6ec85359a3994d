/*
 * Loads the scene named Main Level in place of the current one; the name must match a scene in the
 * build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("Main Level");
    }
}
