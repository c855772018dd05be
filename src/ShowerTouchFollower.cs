/*
 * Publishes itself as instance in Start and holds an isSoapClear flag.
 */
using UnityEngine;

public class ShowerTouchFollower : MonoBehaviour
{
    public static ShowerTouchFollower instance;
    public bool isSoapClear = true;

    void Start()
    {
        instance = this;
    }
}
