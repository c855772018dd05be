/*
 * Loops forever: waits 10 to 14 whole seconds, plays the attached particle system, and stops it 3
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class ParticleSystemRandomBursts : MonoBehaviour
{
    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(10, 15));
            gameObject.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(3.0f);
            gameObject.GetComponent<ParticleSystem>().Stop();
        }
    }
}
