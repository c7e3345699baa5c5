using UnityEngine;

public class BLight : MonoBehaviour {
	public Light LevelLight;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
        // Lose light gradually over handheld lifespan. 
        if (Camera.main.transform.position.z > 100)
        {
            // Range shrinks faster as speed rises, for example speed 500 takes away 5 units per
            // second, stopping at 0, once the camera passes z 100.
            LevelLight.range = Mathf.Max(0, LevelLight.range - Time.deltaTime * (CGameManager.Instance.Variables.Speed / 100));
        }
	}
}
