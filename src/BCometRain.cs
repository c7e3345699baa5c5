/*
 * Spawns a comet ahead of the camera every half second, repeating while the camera's z lies
 * between 2080 and 2580.
 */
using UnityEngine;
using System.Collections;

public class BCometRain : MonoBehaviour {
    public GameObject Comet;

    // Use this for initialization
    void Start () {
        StartCoroutine(SpawnComet());
    }

    IEnumerator SpawnComet()
    {
        yield return new WaitForSeconds(0.5f);

        float sngPositionX = UnityEngine.Random.Range(5.0f, 15.0f);
        float sngPositionZ = Camera.main.transform.position.z + UnityEngine.Random.Range(20.0f, 30.0f);
        Instantiate(Comet, new Vector3(sngPositionX, 10.0f, sngPositionZ), Quaternion.identity);

        // Outside this band the chain stops for good, since Start, its only starter, runs once.
        if ((Camera.main.transform.position.z > 2080.0f) && (Camera.main.transform.position.z < 2580.0f))
        {
            StartCoroutine(SpawnComet());
        }
    }
}
