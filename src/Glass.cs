/*
 * A breakable glass tile with three health levels. Each level sets a material and writes its own
 * code (12, 11 or 10) into the level grid at the tile's column and row. A hit plays a pre-spawned
 * effect for the level being lost, then lowers health. At zero it writes 1 into the grid and
 * destroys itself. Start must run before onHit, since the effects are created there.
 */
using UnityEngine;

public class Glass : MonoBehaviour {
    private GameManager manager;
             
	public int health;
	public int column;
	public int row;
	public GameObject effect;
	public Material ChainedGlassMaterial;
	public Material HardGlassMaterial;
	public Material SoftGlassMaterial;
	public GameObject ChainBreakEffectPrefab;
	public GameObject HardGlassHitEffectPrefab;
	public GameObject GlassDestroyEffectPrefab;

	
	private UVAnimation ChainBreakAnimation;
	private UVAnimation HardGlassAnimation;
	private UVAnimation DestroyAnimation;
	
	/// <summary>
	/// The manager is fetched in Awake so that SetHealth, called from Start, can already reach the
	/// level grid.
	/// </summary>
	void Awake(){
		manager = GameManager.getInstance();
	}
	
    void Start()
    {
	    SetHealth(health);

	    // The effects share the tile's x and y but sit at a fixed z of .8.
	    Vector3 pos = new Vector3( transform.position.x, transform.position.y , .8f);
	    
	    
	    if(ChainBreakEffectPrefab){
	    	 GameObject effect = Instantiate(ChainBreakEffectPrefab, pos, Quaternion.identity);
	    	 // Each effect is spawned hidden and paused, so onHit only has to call Play on it.
	    	 effect.GetComponent<Renderer>().enabled = false;
	    	 ChainBreakAnimation = effect.GetComponent<UVAnimation>();
	    	 ChainBreakAnimation.Paused = true;
	    }
	      if(HardGlassHitEffectPrefab){
	    	 GameObject effect = Instantiate(HardGlassHitEffectPrefab, pos, Quaternion.identity);
	    	 effect.GetComponent<Renderer>().enabled = false;
	    	 HardGlassAnimation = effect.GetComponent<UVAnimation>();
	    	 HardGlassAnimation.Paused = true;
	    }
	      if(GlassDestroyEffectPrefab){
	    	 GameObject effect = Instantiate(GlassDestroyEffectPrefab, pos, Quaternion.identity);
	    	 effect.GetComponent<Renderer>().enabled = false;
	    	 DestroyAnimation = effect.GetComponent<UVAnimation>();
	    	 DestroyAnimation.Paused = true;
	    }
    }


	public void onHit(){
		// The effect matches the level being lost: 3 plays the chain break, 2 the hard hit and 1
		// the destroy effect.
		if(health==3){
	    	ChainBreakAnimation.Play();
	   	}else if(health==2){
	   		HardGlassAnimation.Play();
	   	}else if(health==1){
	   	 	DestroyAnimation.Play();
	   	}
	   	
	// For example, at health 2 a hit plays the hard-glass effect, and SetHealth(1) switches to the
	// soft material and grid code 10.
	SetHealth(health-1);
		
		// SetHealth(0) leaves the grid unchanged, so the cell is set to 1 here. The effect objects
		// were instantiated without a parent, so they remain after this object is destroyed.
		if(health==0){
			manager.getLevel().setLevelMapItemAtLocation(column, row, 1);
			Destroy(gameObject);
		}


		
	}
	
	/// <summary>
	/// A value outside 1 to 3 is stored but changes neither the material nor the grid.
	/// </summary>
	void SetHealth(int newHealth ){
		health = newHealth;
		//cahnge color depending on health
	   if(health==3){
	    	gameObject.GetComponent<Renderer>().material = ChainedGlassMaterial;
			manager.getLevel().setLevelMapItemAtLocation(column, row, 12);
	    }else if(health==2){
	    	gameObject.GetComponent<Renderer>().material = HardGlassMaterial;
			manager.getLevel().setLevelMapItemAtLocation(column, row, 11);
	    }else if(health==1){
	    	gameObject.GetComponent<Renderer>().material = SoftGlassMaterial;
			manager.getLevel().setLevelMapItemAtLocation(column, row, 10);
	    }
	}
}
