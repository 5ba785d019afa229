using UnityEngine;

public class Rockets : MonoBehaviour {
    private bool _Exploded;
    private float _countDown = 6f;
    public float DeathCounter = 10.0f;
    private float _localRot;
    private int _soundToUse;
    private float _counter;

    public AudioClip[] ExplosionSounds;
    private AudioSource ExplosionSource;
    private ParticleSystem _Particles;

	void Start () {
        // Spin rate in degrees per second, random in either direction.
        _localRot = Random.Range(-360f, 360f);

        // Int overload of Random.Range excludes the max, so the index is 0..Length-1. An empty
        // ExplosionSounds array makes the lookup below throw.
        _soundToUse = Random.Range(0, ExplosionSounds.Length);

        // Get audio source for use later
        ExplosionSource = gameObject.GetComponent<AudioSource>();
        ExplosionSource.clip = ExplosionSounds[_soundToUse];

        _Particles = gameObject.transform.FindChild("Particles").GetComponent<ParticleSystem>();
	}

	void Update () {
        // Once exploded, the rocket lives about 6 more seconds so the explosion effects can play
        // before it is destroyed.
        if (_Exploded)
        {
            // start countdown till rocket should be destroyed
            _countDown -= Time.deltaTime;
            if (_countDown <= 0f)
            {
                _Exploded = false;
                _countDown = 0.5f;
                Destroy(gameObject); // destroy rocket after countdown is reached
            }
        }

        _counter += Time.deltaTime;
        // Rockets that hit nothing explode on their own after DeathCounter seconds. The !_Exploded
        // check keeps this from firing again.
        if(_counter >= DeathCounter && !_Exploded)
        {
            gameObject.transform.FindChild("Explosion").GetComponent<ParticleSystem>().Play();
            _Exploded = true;
        }

        // Spin the rocket around its local z axis
        transform.Rotate(0, 0, _localRot * Time.deltaTime);
	}

    void OnCollisionEnter(Collision coll)
    {
        //only play explosion and do visual part when not exploded yet
        if (!_Exploded)
        {
            gameObject.transform.FindChild("Explosion").GetComponent<ParticleSystem>().Play();
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            // turn off particle system for glow
            _Particles.Stop();
            ExplosionSource.PlayOneShot(ExplosionSounds[_soundToUse], 1f);
            // Set last so later collisions skip this block and the destroy countdown in Update
            // starts.
            _Exploded = true;
            if (coll.gameObject.tag == "Asteroid")
                GameManager.GetInstance().DestroyAsteroids(coll.gameObject);
        }
    }
}
