using UnityEngine;

public class BCollectibleLight : MonoBehaviour {

    /// <summary>
    /// Zero means "not captured yet", so a light whose z really is 0 captures again on the next
    /// frame.
    /// </summary>
    private float m_sngPositionBeforeMagnetPull = 0.0f;

    void Start()
    {
        float sngLocationX = Random.Range(-4.0f, 4.0f);
        transform.position = new Vector3(sngLocationX, transform.position.y, transform.position.z);
    }

	void Update () {
        transform.Rotate(Vector3.up * 1.0f);

        // Holds the z from before any magnet pull, so a recycled light moves 60 ahead of where it
        // started rather than of where the magnet dragged it.
        if (m_sngPositionBeforeMagnetPull == 0.0f)
        {
            m_sngPositionBeforeMagnetPull = transform.position.z;
        }

        // If the player currently has the magnet power-up, and the moonbeam is close by,
        // then move the moonbeam towards the player. 
        if (CGameManager.Instance.Variables.HasMagnetPowerUp && 
            ((Vector3.Distance(transform.position, Camera.main.transform.parent.transform.position) < 20.0f)))
		{
            transform.position = Vector3.MoveTowards(transform.position, 
                Camera.main.transform.parent.transform.position, Time.deltaTime * 10.0f);
            // Have to maintain the vertical position, otherwise the moonbeams will rise too high. 
            transform.position = new Vector3(transform.position.x, 1.25f, transform.position.z);
        }

        // If the Camera has moved beyond this object, this object needs to be updated.
        if (Camera.main.transform.parent.transform.position.z > transform.position.z)
        {
            // Recycled 60 units ahead of its pre-pull z, for example 100 becomes 160, clear of
            // obstacles, and the captured z is cleared so it is taken again on the next frame.
            ValidateMove(60);
            m_sngPositionBeforeMagnetPull = 0.0f;
        }
    }

    /// <summary>
    /// Tries up to 11 random x positions at z = captured z + shift until a radius-4 sphere overlaps
    /// no "Obstacle"; the last try is kept even if it still overlaps.
    /// </summary>
    public void ValidateMove(int intShiftForwardAmount)
    {
        bool blnValidMove = false;
        int intRetryCounter = 0;

        while (blnValidMove == false)
        {
            float sngMovePosition = Random.Range(-4.0f, 4.0f);

            int intCounter = 0;
            transform.position = new Vector3(sngMovePosition, 1.33f, m_sngPositionBeforeMagnetPull + intShiftForwardAmount);
            Collider[] objColliders = Physics.OverlapSphere(transform.position, 4);
            foreach (Collider objHitCollider in objColliders)
            {
                if (objHitCollider.tag == "Obstacle")
                {
                    intCounter++;
                }
            }

            if(intCounter == 0 || intRetryCounter >= 10)
            {
                blnValidMove = true;
            }

            intRetryCounter++;
        }
    }

    // This function fixes the issue of spawning moonbeams in ramp collisions.
    void OnTriggerStay(Collider objCollider)
    {
        // If this moonbeam was placed in a location that is colliding with an obstacle and the player 
        // does not have the magnet power up, then move the position by 1. If a valid location is not found BEFORE
        // the camera passes the moonbeam, reset the moonbeam. 
        if (objCollider.tag == "Obstacle" && CGameManager.Instance.Variables.HasMagnetPowerUp == false)
        {
            float sngLocationX = Random.Range(-4.0f, 4.0f);
            transform.position = new Vector3(sngLocationX, 1.33f, transform.position.z + 1);
            Debug.Log("OnTriggerStay - Moving Light: " + objCollider.name);
        }
    }
}
