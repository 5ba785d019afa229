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
        float _percent = GameManager.GetInstance().GetPlayerSpeed() / 30;
        _speedImage.fillAmount = _percent;
    }
}
