/*
 * Scatters tree and rock obstacles over a 50-unit terrain segment. Once the camera rig has passed
 * a segment, it moves 100 units forward and its obstacles are reshuffled. In the Title scene
 * segments always recycle. In Level a segment moves only if its parent's name matches a region and
 * its z lies inside that region's range, so each region's segments stop at the region's end.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTerrain : MonoBehaviour 
{
	public GameObject Tree;
	public GameObject Rock;
	public int TerrainLength;

	void Start()
	{
		// Ten of each: z from 0 to 45 in steps of 5, x in 10..40, at ground height.
		SpawnRandomObstacles(Tree, 5, 10, 40, 0);
		SpawnRandomObstacles(Rock, 5, 10, 40, 0);
	}

	void Update()
	{
		if (Camera.main.transform.parent.transform.position.z > transform.position.z + 50)
		{
			if (Application.loadedLevelName == "Title")
			{
				transform.Translate(Vector3.forward * 100);
				MoveObstacles();
				return;
			}

			// E.g. a Forest segment at z 450 moves to 550; at 550 it lies outside -2..499, so it
			// stays put. Both bounds are exclusive.
			if (!ShiftTerrain("Forest", -2, 499)
				&& !ShiftTerrain("Cave1", 500, 999)
				&& !ShiftTerrain("Desert", 1000, 1499)
				&& !ShiftTerrain("Cave2", 1500, 1999)
				&& !ShiftTerrain("Volcano", 2000, 2499)
				&& !ShiftTerrain("Cave3", 2500, 2999))
			{
				return;
			}

			transform.Translate(Vector3.forward * 100);
			MoveObstacles();
		}
	}

	void SpawnRandomObstacles(GameObject objObstacle, float sngFrequency, float sngMinimumPositionX, float sngMaximumPositionX, float sngPositionY)
	{
		for (float sngPositionZ = 0; sngPositionZ < 50; sngPositionZ += sngFrequency)
		{
			// Place obstacles randomly along length of terrain
			float sngPositionX = Random.Range(sngMinimumPositionX, sngMaximumPositionX);
			Vector3 objPosition = new Vector3(sngPositionX, sngPositionY, sngPositionZ);
			
			// Rotate obstacles randomly on y-axis
			float sngRotation = Random.Range(0, 360);
			
			GameObject objInstantiate = (GameObject)Instantiate(objObstacle, Vector3.zero, Quaternion.identity);
			objInstantiate.transform.parent = transform;
			objInstantiate.transform.localPosition = objPosition;
			objInstantiate.transform.Rotate(Vector3.up * sngRotation);

			// Obstacles start hidden on a segment whose own name contains Forest; MoveObstacles
			// shows them again on the first shift.
			if (objInstantiate.transform.parent.name.IndexOf("Forest") != -1)
			{
				// Always disable first trees in Forest terrain
				objInstantiate.gameObject.SetActive(false);
			}
		}
	}

	void MoveObstacles()
	{
		// Every child except Tunnel objects gets a new x in 10..40 and is reactivated; z and
		// height are kept.
		foreach (Transform objTransform in transform)
		{
			if (objTransform.transform.name.IndexOf("Tunnel") == -1)
			{
				// Place obstacles randomly along length of terrain
				float sngPositionX = Random.Range(10f, 40f);
				
				// Rotate obstacles randomly on y-axis
				float sngRotation = Random.Range(0, 360);
				
				objTransform.localPosition = new Vector3(sngPositionX, objTransform.transform.localPosition.y, objTransform.transform.localPosition.z);
				// Rotate adds to the current turn; Random.Range with int arguments yields 0 to
				// 359.
				objTransform.transform.Rotate(Vector3.up * sngRotation);
				objTransform.gameObject.SetActive(true);
			}
		}
	}

	bool ShiftTerrain(string strTerrain, int intMinimumRange, int intMaximumRange)
	{
		bool blnShift = false;

		if (transform.parent.name.IndexOf(strTerrain) != -1)
		{
			if (transform.position.z > intMinimumRange)
			{
				if (transform.position.z < intMaximumRange)
				{
					blnShift = true;
				}
			}
		}

		return blnShift;
	}
}
