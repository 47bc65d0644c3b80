/*
 * An ice block that freezes neighbouring fruit on a timer and is removed when hit. Its delay is
 * derived from the level difficulty. Update calls Freeze once both its own timer and a timestamp
 * shared by all ice cubes allow it. Normal ice freezes one eligible neighbour per attempt, and
 * angry ice freezes every one. onHit plays the matching effect, writes 1 into the grid, reports to
 * Achievements and destroys the block.
 */
using UnityEngine;

public class IceCube : MonoBehaviour {

    public GameObject DestroyEffectPrefab;
    public GameObject AngryIceDestroyEffect;
	public UVAnimation DestroyEffectAnim;
	public UVAnimation AngryIceDestroyEffectAnim;
	public Material AngryIceMaterial;
	public bool angry=false;
	public int column;
	public int row;

	public GameManager manager;
	/// <summary>
	/// Static, so it is shared by all IceCube instances and set whenever any of them freezes a
	/// fruit.
	/// </summary>
	private static float LastFreezeTime=0;
	
	private float counter=0;
	private float freezeDelay=6;
	
	void Awake(){
		manager = GameManager.getInstance();
	}
	// Use this for initialization
	void Start () {

		if(angry){
			// For difficulty 3, angry ice waits 7+2=9 seconds and normal ice waits 6+2=8.
			freezeDelay= 7 + (5-manager.getLevel().getDifficulty());
			GetComponent<Renderer>().material = AngryIceMaterial;
			
			
		}else{
			freezeDelay =6+ (5-manager.getLevel().getDifficulty());
		}
		
		Vector3 pos = new Vector3( transform.position.x, transform.position.y , .8f);
		GameObject effect = Instantiate(DestroyEffectPrefab, pos, Quaternion.identity);
		// Both effects are created hidden and paused whether or not the ice is angry.
		effect.SetActive(false);
		DestroyEffectAnim = effect.GetComponent<UVAnimation>();
		DestroyEffectAnim.Paused = true;
		
		effect = Instantiate(AngryIceDestroyEffect, pos, Quaternion.identity);
		effect.SetActive(false);
		AngryIceDestroyEffectAnim = effect.GetComponent<UVAnimation>();
		AngryIceDestroyEffectAnim.Paused = true;
	
	
	}
	
	// Update is called once per frame
	void Update () {
		
		counter +=Time.deltaTime;
		// The counter is never reset, so after the first delay every frame retries. For example,
		// with a delay of 8 and the last freeze at 20, the next one comes after fixedTime 28.
		if(counter >freezeDelay && LastFreezeTime<Time.fixedTime-freezeDelay){
			
			Freeze();
		}
	
	}


	void  Freeze (){
		// The attempt is skipped unless the game is Ready, moves are allowed and no swap is
		// running. The next frame tries again.
		if(manager.GameStatus != GameManager.GameStatusList.Ready || manager.allowMove==false || manager.isSwapping){
			return;
		}
			
		var neighbors = manager.getLevel().getNeighborFruits(column,row,false);

	
			
		for(var i=0; i <neighbors.Count;i++){
			
			Fruit neighbor = neighbors[i];
			// Only fruit that is landed, not a bomb, not locked and not destroyed, and whose grid
			// code is 1 to 5, qualifies.
			if(!neighbor.isBomb()&& !neighbor.isLocked() &&!neighbor.isDestroyed()&&neighbor.isLanded && manager.getLevel().getLevelMapItemAtLocation(neighbor.column, neighbor.row)>=1 && manager.getLevel().getLevelMapItemAtLocation(neighbor.column, neighbor.row)<=5	){
				LastFreezeTime = Time.fixedTime;
				neighbor.Freeze(angry);
				// Normal ice stops after the first freeze.
				if(!angry){
					break;
				}
			}
		}
	}
	public void onHit(){
	
		if(angry)AngryIceDestroyEffectAnim.Play();else DestroyEffectAnim.Play();
		
		manager.getLevel().setLevelMapItemAtLocation(column, row, 1);
		
		Achievements.getInstance().OnIceCrash(angry);
		Destroy (gameObject);
	}
}
