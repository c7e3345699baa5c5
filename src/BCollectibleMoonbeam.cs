using UnityEngine;

public class BCollectibleMoonbeam : MonoBehaviour
{

    void Start()
    {
        float sngLocationX = Random.Range(-4.0f, 4.0f);
        transform.position = new Vector3(sngLocationX, 2.0f, transform.position.z);
    }

    void Update()
    {
        // Spins five times faster than a light.
        transform.Rotate(Vector3.up * 5.0f);

        // If the Camera has moved beyond this object, this object needs to be updated.
        if (Camera.main.transform.parent.transform.position.z > transform.position.z)
        {
            float sngLocationX = Random.Range(-4.0f, 4.0f);
            // Moved 600 forward relative to its current z, so spacing stays the same after each
            // recycle.
            transform.position = new Vector3(sngLocationX, 2.0f, transform.position.z + 600.0f);
        }
    }
}
