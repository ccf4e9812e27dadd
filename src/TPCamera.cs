using UnityEngine;

public class TPCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 5;
    public float MouseSensitivity = 2;

    // Yaw and pitch in degrees; Player turns them with the look axes and clamps them to the limits.
    public float mouseX;
    public float mouseY;
    public float X_MinLimit = -360;
    public float X_MaxLimit = 360;
    public float Y_MinLimit = -40;
    public float Y_MaxLimit = 80;

    // Turns to the look angles and stands behind the target, looking at it.
    private void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(mouseY, mouseX, 0);
        transform.position = target.position - transform.forward * distance;
    }
}
