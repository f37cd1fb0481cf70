/*
 * When an object tagged Destructible enters the trigger without a Rigidbody, it gets a heavy one
 * (mass 2000) so physics can move it. A coroutine removes that Rigidbody five seconds later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class ObjectBreaker : MonoBehaviour
{
    private const string COLLIDERTAG = "Destructible";

    void OnTriggerEnter(Collider other)
    {      
        if (other.tag == COLLIDERTAG)
        {
            Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
            // Objects that already have a Rigidbody are left alone, so no second coroutine starts.
            if (rb != null)
                return;
            rb = other.gameObject.AddComponent<Rigidbody>();
            rb.mass = 2000;
            StartCoroutine(Destroy(rb, other.gameObject.GetComponent<Collider>()));
        }
    }

    IEnumerator Destroy(Rigidbody rb, Collider col)
    {
        yield return new WaitForSeconds(5f);
        Destroy(rb);
    }
}
