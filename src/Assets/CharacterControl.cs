/*
 * Flies the player ship: each frame it moves forward at MoveSpeed, turns by the tilt of its child
 * camera, fires rockets on a mouse press and runs a brief pulse on two health images after a hit.
 * Start finds child objects by name, and Update relies on them. Collisions with objects tagged
 * Asteroid or Planet cost health through Hit, using damage values from GameManager. At zero health
 * Update stops early and isAlive returns false. While GameManager reports the player out of
 * bounds, a warning sound and text are shown and a counter runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterControl : MonoBehaviour {
    public float MoveSpeed = 10.0f;
    public float RotationSpeed = 20.0f;

    /// <summary>
    /// Each minimum is a dead zone: a camera rotation component within plus or minus it adds no
    /// turn. RotateMinY guards the x component and RotateMinX the y component.
    /// </summary>
    [Range(0.1f, 2.0f)]
    public float RotateMinX = 0.1f;
    [Range(0.1f, 2.0f)]
    public float RotateMinY = 0.1f;
    [Range(0.1f, 2.0f)]
    public float RotateMinZ = 0.1f;

    private int _health;
    public GameObject RocketPrefab;

    private GameObject _Camera;
    private float _touchCounter;
    private bool _alive;
    private float _Deathcounter;

    private int _damage;
    private Transform _spawnLeft;
    private Transform _spawnRight;
    private bool _fireRight;
    private bool _fire;
    private float _force;
    private GameObject _Steer;

    private bool _doHealthPop;
    private float _healthPopTimePassed;
    private float _healthPopTime = 1.5f;
    public Image leftHealthPop;
    public Image rightHealthPop;

    private GameObject _TextCanvas;

    public AudioSource WarningSource;

    private void Start() {
        _health = 100;
        _Camera = transform.FindChild("Main Camera").gameObject;
        _alive = true;
        _damage = 5;
        _force = 1500f;
        _Deathcounter = 0.0f;
        _spawnLeft = transform.FindChild("SpawnLeft");
        _spawnRight = transform.FindChild("SpawnRight");
        _fireRight = true;
        _fire = true;
        var mesh = transform.FindChild("mesh").gameObject;
        _Steer = mesh.transform.FindChild("steer").gameObject;
        _TextCanvas = mesh.transform.FindChild("Canvas").gameObject;
    }

    // Update is called once per frame
    private void Update () {
        // The fill rises from 0 to 1 over the first half of _healthPopTime and falls back over the
        // second half. With 1.5 seconds, at 0.5 s the fill is 0.5/0.75 ≈ 0.67, and at 1.2 s it is
        // 1 - 0.45/0.75 = 0.4.
        if (_doHealthPop) {
            if (leftHealthPop.enabled == false) {
                leftHealthPop.enabled = true;
                rightHealthPop.enabled = true;
            }

            _healthPopTimePassed += Time.deltaTime;
            if (_healthPopTimePassed <= _healthPopTime / 2.0f) {
                leftHealthPop.fillAmount = _healthPopTimePassed / (_healthPopTime / 2.0f);
                rightHealthPop.fillAmount = _healthPopTimePassed / (_healthPopTime / 2.0f);
            }
            else {
                leftHealthPop.fillAmount = 1 - ((_healthPopTimePassed - _healthPopTime / 2.0f) / (_healthPopTime / 2.0f));
                rightHealthPop.fillAmount = 1 - ((_healthPopTimePassed - _healthPopTime / 2.0f) / (_healthPopTime / 2.0f));
            }
            if (_healthPopTimePassed >= _healthPopTime) {
                _doHealthPop = false;
            }
        }

        // This block comes after the timing block so the images hide in the same frame the pulse
        // ends.
        if (!_doHealthPop) {
            if (leftHealthPop.enabled == true) {
                leftHealthPop.enabled = false;
                rightHealthPop.enabled = false;
            }
        }

        // Once dead, the ship stops firing, turning and moving, but the health pulse above still
        // plays out.
        if (_health <= 0) {
            _alive = false;
            return;
        }

        // The counter runs only while out of bounds and resets on return, so only continuous time
        // outside counts. After 10 seconds health is set to zero, and the next frame marks the
        // ship dead.
        if(GameManager.GetInstance().IsPlayerOutOfBounds()) {
            if (!WarningSource.isPlaying)
                WarningSource.Play();

            _Deathcounter += Time.deltaTime;
            _TextCanvas.SetActive(true);

            if(_Deathcounter >= 10.0f) {
            
                    if (_Deathcounter >= 5.0f) {
                         _health = 0;
                    }
            }
            
        } else {
            _TextCanvas.SetActive(false);
            if (WarningSource.isPlaying)
                WarningSource.Stop();
            _Deathcounter = 0.0f;
        }

        if (Input.GetMouseButtonDown(0))
            Fire();

        Turn();
        Move();
    }

    /// <summary>
    /// The turn rate per axis, in degrees per second, is the camera's local quaternion component
    /// times RotationSpeed. A local x of 0.3 with RotationSpeed 20 pitches the ship 6 degrees per
    /// second.
    /// </summary>
    private void Turn() {
        Vector3 rot = new Vector3();

        if (_Camera.transform.localRotation.x > RotateMinY || _Camera.transform.localRotation.x < -RotateMinY)
            rot.x = _Camera.transform.localRotation.x * RotationSpeed;
        if (_Camera.transform.localRotation.y > RotateMinX || _Camera.transform.localRotation.y < -RotateMinX)
            rot.y = _Camera.transform.localRotation.y * RotationSpeed;
        if (_Camera.transform.localRotation.z > RotateMinZ || _Camera.transform.localRotation.z < -RotateMinZ)
            rot.z = _Camera.transform.localRotation.z * RotationSpeed;


        _Steer.transform.localRotation = new Quaternion(_Camera.transform.localRotation.y, -_Camera.transform.localRotation.x/2, -_Camera.transform.localRotation.z/3, 1.0f);
        transform.Rotate(rot * Time.deltaTime);
    }

    private void Move() {
        Vector3 move = new Vector3(0.0f, 0.0f, MoveSpeed);
        transform.Translate(move * Time.deltaTime);
    }

    public int Damage() {
        return _damage;
    }

    public bool isAlive() {
        return _alive;
    }

    /// <summary>
    /// setFire blocks shots for 0.35 seconds after each one, and shots alternate between spawn
    /// points, starting on the right.
    /// </summary>
    private void Fire() {
        if (_fire == false)
            return;

        StartCoroutine(setFire());
        
        Debug.Log("FIRE");

        Vector3 Firepos = new Vector3();
        Quaternion Firerot = Quaternion.identity;

        if (_fireRight) {
            Firepos = _spawnRight.position;
            Firerot = _spawnRight.rotation;
        }
        else {
            Firepos = _spawnLeft.position;
            Firerot = _spawnLeft.rotation;
        }
        _fireRight = !_fireRight;
        
        var rocket = Instantiate(RocketPrefab, Firepos, Firerot);
        Vector3 fwd = rocket.GetComponent<Transform>().forward;
        rocket.GetComponent<Rigidbody>().AddForce(fwd * _force);
    }

    IEnumerator setFire() {
        _fire = false;
        yield return new WaitForSeconds(.35f);
        _fire = true;
    }
    
    private void Hit(int dmg) {
        if (_alive == false)
            return;

        _health -= dmg;

        if (_health <= 0)
            _alive = false;
        _healthPopTimePassed = 0.0f;
        _doHealthPop = true;
    }

    /// <summary>
    /// With GameManager's damage values of 20 and 100, a single planet collision empties full
    /// health.
    /// </summary>
    private void OnCollisionEnter(Collision coll) {
        if (coll.gameObject.tag == "Asteroid") {
            Debug.Log("Asteroids hit");
            Hit(GameManager.GetInstance().GetAsteroidDmg());
        }
        if (coll.gameObject.tag == "Planet") {
            Debug.Log("Planet hit");
            Hit(GameManager.GetInstance().GetPlanetDmg());
        }
    }

    public int GetHealth() {
        return _health;
    }

    public float GetSpeed() {
        return MoveSpeed;
    }
}
