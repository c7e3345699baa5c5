using UnityEngine;
using UnityEngine.UI;

public class BMoonbeams : MonoBehaviour {
	public Text Moonbeams;

	// Use this for initialization
	void Start () {
		// Grab a fresh count of how many Moonbeams the player has. 
		BUnibill ShopScript = GameObject.Find("UnibillService").GetComponent<BUnibill>();
		// Reads the balance once at start; Update then only shows the cached value, which others
		// must keep current.
		CGameManager.Instance.Variables.Moonbeams = ShopScript.GetMoonbeamBalance();
	}
	
	// Update is called once per frame
	void Update () {
		// Display the balance. 
		Moonbeams.text = CGameManager.Instance.Variables.Moonbeams.ToString(); 
	}
}
