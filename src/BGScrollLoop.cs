/*
 * Scrolls four background layers sideways by shifting each layer's material texture offset every
 * frame, each at its own speed. The offsets are kept in static fields, so every instance of this
 * component shares them.
 */
using UnityEngine;
 
public class BGScrollLoop : MonoBehaviour
{
    public GameObject skyObject;
	public GameObject mountainObject;
	public GameObject treeObject;
	public GameObject hillsObject;
 
	public static float SkyOffsetX;
    public static float MountainOffsetX;
    public static float TreeOffsetX;
    public static float HillOffsetX;

    public float skySpeed;
    public float mountainSpeed;
    public float treeSpeed;
    public float hillSpeed;
 
    void Awake()
    {
    }

    void Update()
    {
        SkyScroll();
        TreeScroll();
        MountainScroll();
        HillsScroll();
    }

    void SkyScroll()
    {
        skyObject.renderer.material.mainTextureOffset = new Vector2(SkyOffsetX, 0);
        // The offset is applied before it advances, so what is drawn lags one frame. Subtracting
        // the negated product adds speed times deltaTime: speed 0.5 at 60 fps adds about 0.0083
        // per frame.
        SkyOffsetX -= -skySpeed * Time.deltaTime;
    }

    void MountainScroll()
    {
        mountainObject.renderer.material.mainTextureOffset = new Vector2(MountainOffsetX, 0);
        MountainOffsetX -= -mountainSpeed * Time.deltaTime;
    }

    void TreeScroll()
    {
        treeObject.renderer.material.mainTextureOffset = new Vector2(TreeOffsetX, 0);
        TreeOffsetX -= -treeSpeed * Time.deltaTime;
    }

    void HillsScroll()
    {
        hillsObject.renderer.material.mainTextureOffset = new Vector2(HillOffsetX, 0);
        HillOffsetX -= -hillSpeed * Time.deltaTime;
    }
}
