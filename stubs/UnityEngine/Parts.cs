// A stand-in for the Unity engine, not the engine: parts that keep their state and no more.
// Nothing is drawn or heard, and nothing collides: the start hands collisions on as messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            // Both arguments are ignored here; Unity plays the given clip at that volume.
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() {
            // Only this system starts here; Unity's Play also starts child particle systems by
            // default.
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) {
            _bools[name] = value;
        }

        public bool GetBool(string name) => _bools.GetValueOrDefault(name);
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force) {
            AddForce(force, ForceMode.Force);
        }

        // A force acts for the frame; an impulse at once.
        public void AddForce(Vector3 force, ForceMode mode) {
            velocity += (mode == ForceMode.Impulse ? force : force * Time.deltaTime) / mass;
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public Image image;
    }
}
