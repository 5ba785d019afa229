/*
 * Orients this object from the gyroscope, or from mouse drags when manual input is on or no
 * gyroscope exists. Each frame it picks a source rotation: gyro, smoothed manual angles, or a fade
 * between them. It then blends from the hard-set rotation toward that source by _pctFolow, which
 * eases toward 1 while FollowGyro is true and toward 0 otherwise, and applies the 180-degree yaw
 * in _initRotation.
 */
using UnityEngine;

public class GyroCam : MonoBehaviour
{
	public bool ManualInput;
    public static GyroCam Instance;
    public GameObject GyroButtonGO;

    private bool _followGyro = true;

    public bool FollowGyro {
        get {
            return _followGyro;
        }
        set {
            _followGyro = value;
         }
    }

    private float _pctFolow = 1.0f;
    private Quaternion _hardSetQuat = Quaternion.identity;
    private Vector3 _manualEuler = Vector3.zero;

    private float _stopManualTimer;
    private Vector2 _prevInput;

    private Quaternion _initRotation = Quaternion.Euler(0,180,0);
    private Quaternion startRot = Quaternion.Euler(0,180,0);
    private Quaternion _manualGyro = Quaternion.identity;

    void Awake() {
        Instance = this;
        Input.gyro.enabled = true;

        if (!SystemInfo.supportsGyroscope) {
            GyroButtonGO.SetActive(false);
            ManualInput = true;
        }
	}

    /// <summary>
    /// Negates z and w of the attitude, then tilts the result 90 degrees about x before it is used
    /// as the source rotation.
    /// </summary>
    private static Quaternion ConvertRotation(Quaternion q) {
        return Quaternion.Euler(90, 0, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    public void HardSetRotation(Quaternion rot) {
        _hardSetQuat = _initRotation * rot;
        FollowGyro = false;
    }
    
    public void SetGyroInput() {
        if (!ManualInput)
            return;

        _stopManualTimer = 1.0f;
    }

    /// <summary>
    /// Seeds manual angles from the current view. Adding 180 to yaw cancels the _initRotation
    /// offset, and roll is dropped. Pitch above 90 is wrapped negative, so 350 becomes -10 and
    /// survives the clamp.
    /// </summary>
    public void SetManualInput() {
        if (ManualInput)
            return;

        _stopManualTimer = 0.0f;
        ManualInput = true;

        Vector3 euler = transform.rotation.eulerAngles;

        euler = new Vector3(euler.x, euler.y + 180, euler.z);

        _manualGyro = Quaternion.Euler(euler);

        euler.z = 0;
        _manualEuler = euler;

        if (_manualEuler.x > 90)
            _manualEuler.x -= 360;

        _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);
    }

    public void Update() {
        if (Input.GetMouseButtonDown(0)) {
            _prevInput = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0)) {
            Vector2 newInput = Input.mousePosition;
            Vector2 delta = newInput - _prevInput;

            if (ManualInput) {
                // _prevInput is set only on press, so delta is the offset from the press point.
                // Holding the pointer still away from that point keeps turning the view at 0.2
                // degrees per pixel per second.
                _manualEuler.y += delta.x * Time.deltaTime * 0.2f;
                _manualEuler.x -= delta.y * Time.deltaTime * 0.2f;
                _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);
            }
        }
        Quaternion rot;

        if (ManualInput) {
            _manualGyro = Quaternion.Lerp(_manualGyro, Quaternion.Euler(_manualEuler), Time.deltaTime * 3);

            rot = _manualGyro;

            // blend back to gyro
            if (_stopManualTimer > 0) {
                // SetGyroInput starts this timer at 1, and the result fades from manual to gyro as
                // it falls to 0, after which manual mode ends. Without a gyroscope, manual mode
                // stays on.
                _stopManualTimer -= Time.deltaTime;

                if (SystemInfo.supportsGyroscope) {
                    if (_stopManualTimer <= 1)
                        rot = Quaternion.Lerp(ConvertRotation(Input.gyro.attitude), rot, _stopManualTimer);

                    if (_stopManualTimer <= 0)
                        ManualInput = false;
                }
            }
        }
        else {
            rot = ConvertRotation(Input.gyro.attitude);
        }

        if (FollowGyro && _pctFolow < 1.0f) {
            _pctFolow = Mathf.Lerp(_pctFolow, 1.0f, Time.deltaTime * 6);

            if (Mathf.Abs(_pctFolow - 1) <= 0.001f)
                _pctFolow = 1;
        }
        else if (!FollowGyro && _pctFolow > 0.0f) {
            _pctFolow = Mathf.Lerp(_pctFolow, 0.0f, Time.deltaTime * 6);

            if (Mathf.Abs(_pctFolow) <= 0.001f)
                _pctFolow = 0;
        }

        _pctFolow = Mathf.Clamp01(_pctFolow);

        transform.rotation = _initRotation * (Quaternion.Lerp(_hardSetQuat, rot, _pctFolow));
	}
}
