/*
 * Pulses this Text's alpha between 0.25 and its original color.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour
{
    public Color LerpedColor;

    private Color _TextColor;
    private Color _InvisColor;

    void Start()
    {
        _TextColor = this.transform.GetComponent<Text>().color;
        _InvisColor = new Color(_TextColor.r, _TextColor.g, _TextColor.b, 0.25f);
        LerpedColor = _InvisColor;
   }

    void Update()
    {
        // PingPong swings the blend between 0 and 0.75 over 1.5 seconds, so the text never reaches
        // its full original opacity.
        LerpedColor = Color.Lerp(_InvisColor, _TextColor, Mathf.PingPong(Time.time, 0.75f));
        this.transform.GetComponent<Text>().color = LerpedColor;
   }
}
