using UnityEngine;

/// <summary>
/// Dims or restores scene lights and toggles the player's Light child and weapon when entered.
/// </summary>
public class LightTriggerScript : MonoBehaviour {
	public Animator lightController;
	public GameObject TriggerObject;
	public bool dimDirectionalLight;
	public string TriggerName;


	void OnTriggerEnter2D(Collider2D coll)
	{

		//If the entering object has the editor-specified trigger name, dim.
		if(coll.gameObject.name == TriggerName){
			dimLights(dimDirectionalLight);
		}
	}

	bool LayerCheck(GameObject obj)
	{
		int lay= obj.layer;
		if (lay == 8)
			return true;
		return false;
	}

	void dimLights(bool pos){
		lightController.SetBool("dimLights", pos);

		//Getting Zenith's ship/and children
		GameObject ZenithShip = GameObject.FindWithTag("Player");
		
		//Children
		foreach(Transform childTransform in ZenithShip.transform){
			//Child GameObject
			if(childTransform.gameObject.name == "Light"){
				childTransform.gameObject.SetActive(pos);
			}
		}

		//Sends Light message to ZenithScript.
		ZenithShip.SendMessage("weaponSwap", pos);
	}
}
