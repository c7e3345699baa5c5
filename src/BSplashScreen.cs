/*
 * Waits three seconds after the scene starts, then loads the scene with the next build index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BSplashScreen : MonoBehaviour 
{
	private void Start() 
	{
		StartCoroutine(LoadNextScene());
	}

	private IEnumerator LoadNextScene()
	{
		yield return new WaitForSeconds(3);

		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
