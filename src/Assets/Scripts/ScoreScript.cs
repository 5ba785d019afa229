/*
 * Shows an end message, followed by the level time from the game manager as the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {
    private Text _endText;
    public string Message;

	void Start () {
        _endText = GetComponent<Text>();
        _endText.text = Message + "\nYour Score: " + GameManager.GetInstance().GetLevelTime();
	}

    void Update() {

	}
}
