using UnityEngine;

/// <summary>
/// Relays an animator miss event from a child to the parent FlameTrain.
/// </summary>
public class flameTrainOther : MonoBehaviour
{
    FlameTrain ftObj;

	// Use this for initialization
	void Start ()
    {
        this.ftObj = this.transform.parent.gameObject.GetComponent<FlameTrain>();
	}

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void onPlayerMiss()
    {
        this.ftObj.onPlayerMiss();
    }
}
