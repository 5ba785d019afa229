/*
 * Spins the cursor about its view axis at 40 degrees per second and sets the animator's Clicking
 * flag while the left mouse button is held.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {

    public Animator anim;

    private float _turningSpeed = 40.0f;

	// Update is called once per frame
	void Update () {

        transform.Rotate(-Vector3.forward * _turningSpeed * Time.deltaTime);

        if (Input.GetMouseButton(0)) {
            anim.SetBool("Clicking", true);
        } else {
            anim.SetBool("Clicking", false);
        }
	}
}
