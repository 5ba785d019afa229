using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

	void Start () {
        StartCoroutine("Countdown");
	}

    IEnumerator Countdown()
    {
        //wait ten seconds
        yield return new WaitForSeconds(10f);

        //Starts the main menu scene
        SceneManager.LoadScene(1);
    }
}
