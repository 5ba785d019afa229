using UnityEngine;

public class RotateRandom : MonoBehaviour {
    public float m_MinSpeed;
    public float m_MaxSpeed = 5;

    Vector3 m_Rotate;
    float m_Speed;

	// Use this for initialization
	void Start () {
        // Random axis with a length of up to 1, so the real spin rate also depends on its length.
        m_Rotate = Random.insideUnitSphere;
        m_Speed = Random.Range(m_MinSpeed, m_MaxSpeed);
	}
	
	// Update is called once per frame
	void Update () {
        // Rotation is per frame, not per second, because deltaTime is not applied.
        transform.Rotate(m_Rotate * m_Speed);
	}
}
