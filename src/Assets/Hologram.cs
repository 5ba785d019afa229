/*
 * Shows a miniature radar. For each asteroid tracked by GameManager within m_SensorRadius of the
 * parent, an indicator child sits in the asteroid's direction, scaled down to the display.
 * Indicators for asteroids out of range or past the end of the list are hidden rather than
 * destroyed. Indicators are matched to asteroids by list index, so they are reused in order as the
 * list changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hologram : MonoBehaviour {
    public GameObject m_EnemyIndicator;
    public float m_SensorRadius;
    public float m_DisplayRadius;
    public float m_EnemyScale = 0.15f;

    private List<GameObject> m_EnemyDisplay = new List<GameObject>();

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        List<GameObject> newList = GameManager.GetInstance().GetAsteroids();

	    for (int i = 0; i < GameManager.GetInstance().GetAsteroids().Count; ++i)
        {
            // Position scales linearly. An asteroid 50 units away, with m_SensorRadius 100 and
            // m_DisplayRadius 0.5, lands 0.25 units from the hologram centre in its direction.
            float distance = Vector3.Distance(transform.parent.position, newList[i].transform.position);

            float norm = distance / m_SensorRadius;
            Vector3 enemyDir = Vector3.Normalize(newList[i].transform.position - transform.parent.position);
            
            // Setting a visible display of an enemy 
            if (distance < m_SensorRadius)
            {
                // If the enemy is new and needs to be added to the hud display list
                if (i >= m_EnemyDisplay.Count)
                {
                    m_EnemyDisplay.Add(Instantiate(m_EnemyIndicator));
                    m_EnemyDisplay[m_EnemyDisplay.Count - 1].transform.parent = transform;
                    m_EnemyDisplay[m_EnemyDisplay.Count - 1].transform.localPosition = norm * enemyDir * m_DisplayRadius;

                    // A new indicator's size follows the asteroid's scale only at creation; later
                    // frames update only its position.
                    Vector3 indicatorScale = newList[i].transform.localScale;
                    indicatorScale *= m_EnemyScale;
                    m_EnemyDisplay[m_EnemyDisplay.Count - 1].transform.localScale = indicatorScale;
                }
                else // If the indicator is already set
                {
                    MeshRenderer indicator = m_EnemyDisplay[i].GetComponent<MeshRenderer>();
                    indicator.enabled = true;

                    // Setting the new position
                    m_EnemyDisplay[i].transform.localPosition = norm * enemyDir * m_DisplayRadius;
                }
            }
            else // Setting the indicator to be invisible
            {
                if (i < m_EnemyDisplay.Count)
                {
                    MeshRenderer indicator = m_EnemyDisplay[i].GetComponent<MeshRenderer>();
                    indicator.enabled = false;
                }
            }
        }

        // Indicators past the end of a shrunken asteroid list are hidden.
        if (newList.Count < m_EnemyDisplay.Count)
        {
            for (int i = newList.Count; i < m_EnemyDisplay.Count; ++i)
            {
                MeshRenderer indicator = m_EnemyDisplay[i].GetComponent<MeshRenderer>();
                indicator.enabled = false;
            }
        }

	}
}
