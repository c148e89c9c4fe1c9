using UnityEngine;

public class flytrack : MonoBehaviour {
    // Use this for initialization
    Animator anim;
    void Start () {
        anim = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
         
    }
    public void fireTrigger() {
        // Throws if there is no child, and the child needs a Pause method.
        transform.GetChild(0).SendMessage("Pause");
    }
    public void fireDone() {
        // anim is only set once Start has run.
        anim.SetTrigger("fireDone");    
    }
    public void ChildDied() {
        Destroy(gameObject);

    }
}
