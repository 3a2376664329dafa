using UnityEngine;

/// <summary>
/// The player's tilt control: moves the player by the device's tilt times xSpeed and ySpeed.
/// </summary>
public class AccelerometerInput : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;

    // Update is called once per frame
    void Update()
    {
        Vector3 tilt = Input.acceleration;
        transform.position += new Vector3(tilt.x * xSpeed * Time.deltaTime, tilt.y * ySpeed * Time.deltaTime, 0);
    }
}
