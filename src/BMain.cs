/*
 * Waits one second, then loads the scene whose build index follows the current one.
 */
using UnityEngine;
using System.Collections;

public class BMain : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadNextScene());
    }
	
    IEnumerator LoadNextScene()
	{
      yield return new WaitForSeconds(1.0f);
      Application.LoadLevel(Application.loadedLevel + 1);
    }
}
