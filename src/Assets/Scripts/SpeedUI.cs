/*
 * Each frame fills the attached image by player speed divided by 30, so a speed of 15 shows half.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedUI : MonoBehaviour
{
    private Image _speedImage;

    void Start()
    {
        _speedImage = GetComponent<Image>();
    }

    void Update()
    {
        _speedImage.fillAmount = GameManager.GetInstance().GetPlayerSpeed() / 30;
    }
}
