using UnityEngine;

public class BLevel : MonoBehaviour {
    public GameObject Sandstorm;
    public GameObject Embers;

	// Update is called once per frame
	void Update () {
        // The sandstorm band runs from camera z 1080 to 1580, exclusive at both ends.
        if ((Camera.main.transform.position.z > 1080.0f) && (Camera.main.transform.position.z < 1580.0f)) { 
            Sandstorm.SetActive(true); 
        }
        else
        {
            Sandstorm.SetActive(false);
        }

        if ((Camera.main.transform.position.z > 2080.0f) && (Camera.main.transform.position.z < 2580.0f))
        {
            // Set every frame; enabling the component does not spawn comets, since spawning starts
            // only in Start.
            GetComponent<BCometRain>().enabled = true;
            Embers.SetActive(true);
        }
        else
        {
            GetComponent<BCometRain>().enabled = false;
            Embers.SetActive(false);
        }

        // If the user has pressed the back button (Android), then return the user to the Title scene.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel("Title");
        }
    }
}
