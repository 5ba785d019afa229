/*
 * Runs a level as a singleton stored in Start. It spawns asteroid waves at random intervals, one
 * asteroid per spawn point, tracks live asteroids, keeps a set number of rings active and holds
 * the out-of-bounds flag the player reads. Other scripts get damage values, level time, the
 * asteroid list and player stats through GetInstance. A trigger exit destroys an asteroid or marks
 * the player out of bounds, and a trigger enter marks the player back in. A dead player loads
 * scene index 3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour {
    public float FieldWidth;
    public float FieldHeight;
    public float FieldDepth;

    public List<GameObject> Asteroids;
    public List<GameObject> SpawnPoints;

    public float MinSpawnTime;
    public float MaxSpawnTime;

    public float _force;
    public CharacterControl _player;

    public List<GameObject> Rings;
    public int ActiveRings;

    private List<GameObject> _activeAsteroids;
    private bool _playerDeath;
    private int _asteroidsListSize;
    private int _spawnpointsListSize;
    private float _timer;
    private float _timerNextWave;
    private int _maxCapAsteroids;

    private int _asteroidsDmg;
    private int _planetDmg;
    private int _rocketDmg;

    private bool _outOfBounds;
    private float _leveltime;

    private List<GameObject> _activeRings;
    private List<GameObject> _tempRings;
    private int _activeRingsCounter;

    private static GameManager _manager = null;

    protected GameManager() { }

    public static GameManager GetInstance() {
        return _manager;
    }

    private void Start() {
        _manager = this;

        _asteroidsListSize = Asteroids.Count;
        _spawnpointsListSize = SpawnPoints.Count;
        _activeAsteroids = new List<GameObject>();
        _playerDeath = false;
        _timer = 0;
        _timerNextWave = GetWaveTimer();
        _maxCapAsteroids = 100;

        _force = 500.0f;
        _asteroidsDmg = 20;
        _planetDmg = 100;
        _rocketDmg = 5;
        _outOfBounds = false;
        _leveltime = 0.0f;

        _activeRings = new List<GameObject>();
        _tempRings = new List<GameObject>();
        _activeRingsCounter = 0;

        // The first box collider takes the field size and the second twice that per axis, so this
        // object needs at least two box colliders.
        GetComponents<BoxCollider>()[0].size = new Vector3(FieldWidth, FieldHeight, FieldDepth);
        GetComponents<BoxCollider>()[1].size = new Vector3(FieldWidth * 2, FieldHeight * 2, FieldDepth * 2);

        ActivateRings(null);
        SpawnAsteroid();
    }

    private void Update() {
        if (_player.isAlive() == false) {
            _playerDeath = true;
            Death();
        }
        _leveltime += Time.deltaTime;

        _timer += Time.deltaTime;

        // Each wave adds one asteroid per spawn point, so the cap only stops a new wave from
        // starting and the count can exceed it.
        if ((_timer >= _timerNextWave) && (_activeAsteroids.Count < _maxCapAsteroids)) {
            SpawnAsteroid();
            _timer = 0.0f;
            _timerNextWave = GetWaveTimer();
        }
    }

    /// <summary>
    /// The asteroid is removed from the list before it is destroyed, so GetAsteroids callers and
    /// the cap count do not see destroyed asteroids.
    /// </summary>
    private void OnTriggerExit(Collider col) {
        if (col.tag == "Asteroid") {
            _activeAsteroids.Remove(col.gameObject);
            Destroy(col.gameObject);
        }
        if (col.tag == "Player") {
            _outOfBounds = true;
        }
    }

    private void OnTriggerEnter(Collider col) {
        if (col.tag == "Player") {
            _outOfBounds = false;
        }
    }

    private void Death() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }

    private void SpawnAsteroid() {
        for (int i = 0; i < _spawnpointsListSize; ++i) {
            var asteroid = Instantiate(Asteroids[Random.Range(0, _asteroidsListSize)], SpawnPoints[i].transform.position, SpawnPoints[i].transform.rotation);
            Quaternion rot = asteroid.GetComponent<Transform>().rotation;
            // Rotate takes degrees, so the quaternion components added here, each within -1 to 1,
            // are small next to the random offsets: -91 to 90 degrees on x and z, and -30 to 29 on
            // y.
            asteroid.GetComponent<Transform>().Rotate(rot.x + Random.Range(-91, 91), rot.y + Random.Range(-30, 30), rot.z + Random.Range(-91, 91));
            Vector3 fwd = asteroid.GetComponent<Transform>().forward;
            asteroid.GetComponent<Rigidbody>().AddForce(fwd * _force, ForceMode.Impulse);
            _activeAsteroids.Add(asteroid);
        }
    }

    private float GetWaveTimer() {
        return Random.Range(MinSpawnTime, MaxSpawnTime);
    }

    public int GetAsteroidDmg() {
        return _asteroidsDmg;
    }

    public int GetPlanetDmg() {
        return _planetDmg;
    }

    public int GetPlayerDmg() {
        return _player.Damage();
    }

    public int GetRocketDmg() {
        return _rocketDmg;
    }

    public bool IsPlayerOutOfBounds() {
        return _outOfBounds;
    }

    public float GetLevelTime() {
        return _leveltime;
    }

    /// <summary>
    /// Keeps ActiveRings rings enabled, drawn at random from Rings. A passed ring is disabled and
    /// held aside until new rings are drawn, then returned to the pool, so it cannot be redrawn at
    /// once. For example, with ActiveRings 3 and one ring passed, the counter drops to 2, one ring
    /// is drawn, and the passed ring rejoins Rings.
    /// </summary>
    public void ActivateRings(GameObject ring) {
        if ((_activeRingsCounter != 0) && (ring != null)) {
            _activeRingsCounter--;
            int index = _activeRings.IndexOf(ring);
            _tempRings.Add(_activeRings[index]);
            _tempRings.Last().SetActive(false);
            _activeRings.RemoveAt(index);
        }

        for (int i = _activeRingsCounter; i < ActiveRings; ++i) {
            int index = Random.Range(0, Rings.Count);
            _activeRings.Add(Rings[index]);
            _activeRings.Last().SetActive(true);
            Rings.RemoveAt(index);
            _activeRingsCounter++;
        }

        if (_tempRings.Count > 0) {
            for (int i = 0; i < _tempRings.Count; ++i) {
                Rings.Add(_tempRings[i]);
            }
            _tempRings.Clear();
        }
    }

    public int GetPlayerHealth() {
        return _player.GetHealth();
    }

    public float GetPlayerSpeed() {
        return _player.GetSpeed();
    }

    public List<GameObject> GetAsteroids() {
        return _activeAsteroids;
    }

    /// <summary>
    /// Spawns up to two asteroids where the destroyed one was, the second 75 units higher, picked
    /// from Asteroids index 2 onward and launched like a wave spawn. Reading a.transform after
    /// Destroy works because Unity destroys the object at the end of the frame. The rotations come
    /// from the first two spawn points.
    /// </summary>
    public void DestroyAsteroids(GameObject a) {
        _activeAsteroids.Remove(a);
        Destroy(a);

        for (int i = 0; i < 2; ++i) {
            if (_activeAsteroids.Count < _maxCapAsteroids) {

                var asteroid = Instantiate(Asteroids[Random.Range(2, _asteroidsListSize)], a.transform.position + new Vector3(0, i * 75, 0), SpawnPoints[i].transform.rotation);
                Quaternion rot = asteroid.GetComponent<Transform>().rotation;
                asteroid.GetComponent<Transform>().Rotate(rot.x + Random.Range(-91, 91), rot.y + Random.Range(-30, 30), rot.z + Random.Range(-91, 91));
                Vector3 fwd = asteroid.GetComponent<Transform>().forward;
                asteroid.GetComponent<Rigidbody>().AddForce(fwd * _force, ForceMode.Impulse);
                _activeAsteroids.Add(asteroid);
            }
        }
    }
}
