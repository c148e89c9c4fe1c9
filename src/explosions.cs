using UnityEngine;

/// <summary>
/// Repeating explosion spawner: every cooldown frames spawns a density by density grid of
/// particles.
/// </summary>
public class explosions : MonoBehaviour {

    int timer;

    public int density = 4;
    public float size = 2.0f;

    public GameObject particle;
    public int cooldown = 30;

	// Use this for initialization
	void Start () {
        this.updateTimer();	
	}

	// Update is called once per frame
	void Update () {
		if (this.checkExplode())
        {
            this.basicGeneration();
        }
	}


    //Checker to check if called poppers are in requirements.
    public bool checkExplode()
    {
        // Frame-based, so spacing in time follows frame rate; with cooldown 30 the first burst
        // comes 30 frames after Start.
        if(this.cooldown <= Time.frameCount - this.timer)
        { updateTimer(); return true; }
        
        return false;
    }

    //Draw explosions according to density and size.
    public void basicGeneration()
    {

        // The grid spans size around the centre, e.g. size 2 gives -1 to 1.
        float deviation = size / 2;

        //If density is 1, position spawner at center.
        if (density == 1)
        {
            this.spawnObject(0, 0);
        }

        //Assume density >= 2.
        if(density >= 2)
        {
            //Fetch corner offset relative to the spawner.
            float xLoc = -deviation;
            float yLoc = -deviation;

            //Fetch logistic distribution factor.
            float particleSpacing = size / density;

            for (int row = 0; row < density; row++)
            {
                for (int column = 0; column < density; column++)
                {
                    //random number chooses a number within the distributed factor.
                    spawnObject(xLoc + (particleSpacing * row) + Random.Range(0,particleSpacing), yLoc + (particleSpacing * column) + Random.Range(0, particleSpacing));
                }
            }
            
        }
    }

    public void spawnObject(float xLoc, float yLoc)
    {
        Instantiate(particle, transform.position + new Vector3(xLoc, yLoc, 0), transform.rotation);
    }

    //USED TO UPDATE FRAMECOUNT.
    public void updateTimer()
    {
        this.timer = Time.frameCount;
    }

}
