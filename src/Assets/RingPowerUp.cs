/*
 * Gives the player a temporary speed boost on entering this ring. Speed rises from its start value
 * to triple over about 1.25 seconds, holds for TimeAtMaxSpeed, then falls back at the same rate.
 * The ring then asks GameManager to swap it for another active ring.
 */
using UnityEngine;

public class RingPowerUp : MonoBehaviour {
    public float TimeAtMaxSpeed = 3.0f;

    private GameObject _player;
    private CharacterControl _characterControl;
    private bool _hasEnteredRing;
    private float _currentSpeed;
    private float _originalSpeed;
    private float _maxSpeed = 8.0f;
    private bool _slowDown;
    private float _acceleration = 0.8f;
    private float _tParam;

    private void Start() {
        _player = GameObject.Find("Player");
        _characterControl = _player.GetComponent<CharacterControl>();
        _originalSpeed = _characterControl.MoveSpeed;
        _currentSpeed = _characterControl.MoveSpeed;
        // The boost target is three times the MoveSpeed read at Start, so 10 becomes 30.
        // _originalSpeed is also fixed here.
        _maxSpeed = 3.0f * _currentSpeed;
    }

    private void Update() {
        if (_hasEnteredRing) {
            if (_tParam < 1.0f) {
                _tParam += _acceleration * Time.deltaTime;
            }
            _currentSpeed = Mathf.Lerp(_originalSpeed, _maxSpeed, _tParam);

            if (_tParam >= 1.0f) {
                _hasEnteredRing = false;
                StartCoroutine(WaitForSlowDown());
            }
        }

        if (_slowDown) {
            if (_tParam > 0.0f) {
                _tParam -= _acceleration * Time.deltaTime;
            }

            // reduce to original speed
            _currentSpeed = Mathf.Lerp(_originalSpeed, _maxSpeed, _tParam);

            if (_tParam <= 0.0f) {
                _characterControl.MoveSpeed = _originalSpeed;
                _slowDown = false;
                GameManager.GetInstance().ActivateRings(gameObject);
            }
        }
        
        // MoveSpeed is written here only while _tParam is positive. The final reset, when _tParam
        // reaches zero, happens in the slow-down branch.
        if (_tParam > 0.0f) {
            _characterControl.MoveSpeed = _currentSpeed;
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            _hasEnteredRing = true;
        }
    }

    private System.Collections.IEnumerator WaitForSlowDown() {
        yield return new WaitForSeconds(TimeAtMaxSpeed);

        _slowDown = true;
    }
}
