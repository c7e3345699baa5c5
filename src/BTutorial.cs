/*
 * Shows the tutorial's instruction objects one at a time, six seconds each, unless the saved
 * Tutorial option is 0. While the last instruction is shown, Update keeps the three power-up
 * objects in a row in front of the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BTutorial : MonoBehaviour {

	public GameObject[] Instructions;

	public GameObject MagnetPowerUp;
	public GameObject ShieldPowerUp;
	public GameObject TimePowerUp;

	private int m_intInstructionIndex;

	private void Start () 
	{
		// Disabling the component stops Update; no coroutine is started, so no instruction
		// appears.
		if(PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") == 0)
		{
			this.enabled = false;
		}
		else
		{
			// Instructions needs at least one entry here and in Update.
			Instructions[0].SetActive(true);
			StartCoroutine(ShowNextInstruction());
		}
	}
	
	private void Update () 
    {
        if(Instructions[Instructions.Length - 1].activeSelf)
        {
            MagnetPowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);
            ShieldPowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);
            TimePowerUp.transform.position = Camera.main.transform.parent.position + (Vector3.forward * 3);

            MagnetPowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x - 2, Camera.main.transform.parent.position.y, MagnetPowerUp.transform.position.z);
            ShieldPowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x, Camera.main.transform.parent.position.y, MagnetPowerUp.transform.position.z);
            TimePowerUp.transform.position = new Vector3(Camera.main.transform.parent.position.x + 2, Camera.main.transform.parent.position.y, MagnetPowerUp.transform.position.z);
        }
	}

	private IEnumerator ShowNextInstruction()
	{
		yield return new WaitForSeconds(6);

		m_intInstructionIndex++;

		// With three instructions: at 6 s index 1 replaces 0, at 12 s index 2 replaces 1, and at
		// 18 s the index reaches 3 and the last one is hidden.
		if(m_intInstructionIndex < Instructions.Length)
		{
			Instructions[m_intInstructionIndex - 1].SetActive(false);
			Instructions[m_intInstructionIndex].SetActive(true);
			StartCoroutine(ShowNextInstruction());
		}
		else
		{
			Instructions[Instructions.Length - 1].SetActive(false);
		}
	}
}
