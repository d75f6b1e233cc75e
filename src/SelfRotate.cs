/*
 * Spins the object about its local z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour
{
    public float rotateSpeed;
    private void Update()
    {
        transform.Rotate(0,0, rotateSpeed * Time.deltaTime, Space.Self);
    }
}
