/*
 * Button handlers that load scenes by build index (2 for PlayGame, 1 for LoadMainMenu) or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {

    public void PlayGame() {
        SceneManager.LoadScene(2);
    }

    public void LoadMainMenu() {
        SceneManager.LoadScene(1);
    }

    public void QuitGame() {
        Application.Quit();
    }
}
