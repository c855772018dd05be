/*
 * When a collider named exactly Sponge enters, sets the Animator's state flag and marks the soap
 * as not clear.
 */
using UnityEngine;

public class Paste : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "Sponge")
        {
            GetComponent<Animator>().SetBool("state", true);
            ShowerTouchFollower.instance.isSoapClear = false;            
        }
    }
}
