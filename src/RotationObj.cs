/*
 * Spins its object about the z axis at roSpeed degrees per second.
 */
using UnityEngine;

public class RotationObj : MonoBehaviour
{

    [SerializeField]
    private float roSpeed = 1f;
    void Update()
    {
        transform.Rotate(Vector3.forward, roSpeed * Time.deltaTime);
    }
}
