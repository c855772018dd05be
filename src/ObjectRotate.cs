/*
 * Adds speed degrees to the z angle every frame, so spin rate depends on frame rate.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    private Transform trans;
    [Range(0.1f, 10)]
    public float speed = 0.1f;

    void Start()
    {
        trans = gameObject.transform;
    }

    void Update()
    {
        trans.eulerAngles += new Vector3(0, 0, speed);
    }
}
