/*
 * A button toggles the camera's Cardboard, StereoController and CardboardHead components together.
 * The button image animates through a sprite sequence toward the last frame in VR mode and toward
 * the first frame otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableCardboard : MonoBehaviour
{
    public GameObject CameraGO;
    public Image CardboardButtonImage;
    public Sprite[] CardboardSprites;

    /// <summary>
    /// This index is kept as a float so it advances at 15 frames per second; it is truncated to
    /// pick the sprite.
    /// </summary>
    private float _spriteIndex;
    private bool _isCardboard;

    private void Start()
    {
        // _isCardboard starts false, so the components are switched off at start.
        SwitchCardboard();
    }

    private void Update()
    {
        if(_isCardboard)
        {
                if(_spriteIndex < CardboardSprites.Length-1) _spriteIndex += (Time.deltaTime * 15.0f);
            else _spriteIndex = CardboardSprites.Length-1;
        }
        else
        {
                if(_spriteIndex > 0.0f) _spriteIndex -= (Time.deltaTime * 15.0f);
            else _spriteIndex = 0.0f;
        }

        CardboardButtonImage.sprite = CardboardSprites[(int)_spriteIndex];
    }

    public void CardboardButtonClicked()
    {
        _isCardboard = !_isCardboard;
        SwitchCardboard();
    }

    private void SwitchCardboard()
    {
        var cbComp = CameraGO.GetComponent<Cardboard>();
        if (cbComp != null)
        {
            cbComp.VRModeEnabled = _isCardboard;
            cbComp.enabled = _isCardboard;
        }

        if (CameraGO.GetComponent<StereoController>() != null) CameraGO.GetComponent<StereoController>().enabled = _isCardboard;

        if (CameraGO.GetComponent<CardboardHead>() != null) CameraGO.GetComponent<CardboardHead>().enabled = _isCardboard;
    }
}
