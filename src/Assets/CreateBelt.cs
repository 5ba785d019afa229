/*
 * Builds a ring of randomly chosen, randomly sized meteor copies around this object at start, then
 * orbits them around its vertical axis every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateBelt : MonoBehaviour {
    public GameObject[] m_Meteors;
    public float m_MinRadius = 10.0f;
    public float m_MaxRadius = 15.0f;
    public uint m_NumberOfMeteors = 30;
    public float m_RotationSpeed = 10.0f;
    public float m_MinScale = 0.7f;
    public float m_MaxScale = 2.0f;

    private List<GameObject> m_Belt = new List<GameObject>();

	// Use this for initialization
	void Start () {
        // Meteors are spaced at equal angles. With 30 meteors, meteor i sits at i*12 degrees, and
        // x and z each draw their own radius between the minimum and maximum, so the ring is
        // ragged rather than circular.
        float angle = 360.0f / m_NumberOfMeteors;

		for (int i = 0; i < m_NumberOfMeteors; ++i) 
        {
            Vector3 pos = transform.position;

            pos.x += Random.Range(m_MinRadius, m_MaxRadius) * Mathf.Cos(i * angle * Mathf.PI/180.0f);
            pos.z += Random.Range(m_MinRadius, m_MaxRadius) * Mathf.Sin(i * angle * Mathf.PI/180.0f);
            pos.y += 0;


            m_Belt.Add(Instantiate(m_Meteors[Random.Range(0, m_Meteors.Length)], pos, new Quaternion(0,0,0,0)));

            m_Belt[i].transform.localScale = new Vector3(Random.Range(m_MinScale, m_MaxScale), Random.Range(m_MinScale, m_MaxScale), Random.Range(m_MinScale, m_MaxScale));
            m_Belt[i].transform.parent = transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < m_Belt.Count; ++i)
        {
            m_Belt[i].transform.RotateAround(transform.position, new Vector3(0.0f, 1.0f, 0.0f), m_RotationSpeed * Time.deltaTime);
        }
	}
}
