/*
 * Moves the object along its own forward and right axes from the Vertical and Horizontal inputs,
 * scaled by frame time.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public float Speed = 10.0f;

    void Start()
    {

    }

    void Update()
    {
        float s = 1;
        // Holding left Shift doubles the speed: at Speed 10, full input moves the object 20 units
        // per second.
        if (Input.GetKey(KeyCode.LeftShift))
            s = 2;

        transform.position += (transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal")) * Speed * s * Time.deltaTime;
    }
}
