/*
 * Loads the scene at build index 0 when the main-menu button handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GotoMenuScene : MonoBehaviour {


    public void onMainMenuClick()
    {
        SceneManager.LoadScene(0);
    }
}
