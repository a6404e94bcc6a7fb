using UnityEngine;

public class ParticleDestroyer : MonoBehaviour
{
    ParticleSystem system;

    // Start is called before the first frame update
    void Start()
    {
        system = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Destroys the object once the system finishes, so it needs a non-looping system.
        if (!system.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
