using UnityEngine;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour {
    private Button m_Button;

	// Use this for initialization
	void Start () {
        m_Button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
        // Health 0–100 maps to fill 0–1.
        float health = GameManager.GetInstance().GetPlayerHealth() / 100.0f;
        m_Button.image.fillAmount = health;
	}
}
