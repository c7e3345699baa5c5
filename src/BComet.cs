/*
 * Moves a comet down and along its own negative x each frame, and on its first collision replaces
 * it with hit particles, smoke and a rock at the contact point.
 */
using UnityEngine;

public class BComet : MonoBehaviour {
    public GameObject HitParticles;
    public GameObject CometRock;
    public GameObject CometSmoke;

    void Update ()
    {
        // Both translations use the comet's local axes at 10 units per second each, so it travels
        // on a 45 degree slant.
        transform.Translate(-Vector3.right * 10.0f * Time.deltaTime);
        transform.Translate(-Vector3.up * 10.0f * Time.deltaTime);
    }

    void OnCollisionEnter(Collision objCollision)
    {
        Instantiate(HitParticles, objCollision.contacts[0].point, Quaternion.identity);
        GameObject objSmokeInstanced = (GameObject)Instantiate(CometSmoke, objCollision.contacts[0].point, Quaternion.identity);
        GameObject objRockInstanced = (GameObject)Instantiate(CometRock, objCollision.contacts[0].point, Quaternion.identity);
        float sngFacingDirection = UnityEngine.Random.Range(0.0f, 360.0f);
        objSmokeInstanced.transform.Rotate(Vector3.right * -90.0f);
        objRockInstanced.transform.Rotate(Vector3.right * 90.0f);
        objRockInstanced.transform.Rotate(Vector3.up * sngFacingDirection);
        Destroy(gameObject);
    }
}
