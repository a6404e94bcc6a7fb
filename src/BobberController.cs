using System.Collections;
using UnityEngine;

/// <summary>
/// The cast float: once it lands on the water it stops there, and after a few seconds the fish
/// bites, so the rod grants a fish when it is reeled in.
/// </summary>
public class BobberController : MonoBehaviour
{
    public RodController rod;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Water") && !GetComponent<Rigidbody>().isKinematic)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            StartCoroutine(Bite());
        }
    }

    IEnumerator Bite()
    {
        yield return new WaitForSeconds(Random.Range(3f, 8f));
        rod.catchFish = true;
    }
}
