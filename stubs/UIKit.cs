// Stand-in for the UI widget kit's widgets (see shared/ENGINE.md): fields only, it draws nothing.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISlider : MonoBehaviour {
	public float value;
}
