/*
 * Runs a grid enemy that jumps from cell to cell onto random fruit cells picked by the level,
 * plays a sprite-sheet animation while idle, and sometimes leaves a pumpkin or a Ghost on the cell
 * it left. Start registers it in the level's ghost map and schedules RunAround on a repeating
 * timer. RunAround updates that ghost map first and then starts the MoveToPosition coroutine. The
 * isMoving flag blocks new moves and pauses the idle animation until the coroutine arrives. OnHit
 * counts health down; the last hit clears its ghost-map cell and destroys the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class BlackGhost : MonoBehaviour
{
	public GameObject DestroyEffect;
	public int health = 4;
	
	public AudioClip GhostHitSound;
	public AudioClip GhostKillSound;
	public AudioClip MoveSound;
	public AudioClip ItemDropSound;
	
	public Material LeftSide;
	public Material RightSide;
	
	public Material MoveLeftMaterial;
	public Material MoveRightMaterial;
	
	public GameObject PumpkinPrefab;
	public GameObject GhostPrefab;
	
	public int column;
	public int row;
		
	private GameManager manager;
	public bool DropGhost;
	private float index;
	private bool isMoving;
	
	private float moveSpeed = 3f;
	
	public float uvAnimationTileX = 5f; //Here you can place the number of columns of your sheet.
	public float uvAnimationTileY = 5f; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 20f;
	
	int lastPosX = -1;
	int lastPosY = -1;
	
	int MovingDelay = 8;
	
	bool RightDirection = true;
	
	void Awake()
	{
		manager = GameManager.getInstance();
	}


	void Start ()
	{
		// Speed rises with the level difficulty. The fallback to 1 below matters because at zero
		// speed MoveToPosition would never advance and isMoving would never clear.
		moveSpeed+= manager.getLevel().getDifficulty()/4;
		if (moveSpeed == 0)
		{
			moveSpeed = 1;
		}
		// The first run waits a random whole number of seconds, from 8 up to 8 plus a random 4 to
		// 13, less one, since integer Random.Range excludes its upper bound. After that it repeats
		// every 8 + (8 - difficulty) seconds; difficulty 2 gives a 14 second interval.
		InvokeRepeating("RunAround", Random.Range(MovingDelay,MovingDelay+Random.Range(4,14)), MovingDelay+(8 - manager.getLevel().getDifficulty()));
		manager.getLevel().setGhostLocation(column, row, gameObject);
	}

	void RunAround()
	{
		// Stop when he's busy
		if (isMoving || manager.GameStatus != GameManager.GameStatusList.Ready || !manager.allowMove)
		{
			return;
		}
		
		// The target comes from the whole level rather than from neighbouring cells, so the ghost
		// can jump anywhere. If no fruit is returned, this tick does nothing.
		Fruit targetFruit = manager.getLevel().getRandomFruit(true, true);
		if (targetFruit) {
			
			// The old cell is cleared before the new one is written, so the level's ghost map
			// holds this ghost at one cell. The vacated cell is kept for the drop and for choosing
			// which way to face.
			manager.getLevel().setGhostLocation(column, row, null);
			lastPosX = column;
			lastPosY = row;
			
			this.column = targetFruit.column;
			this.row = targetFruit.row;
			manager.getLevel().setGhostLocation(column, row, gameObject);
			Fruit currentFruit = manager.getLevel().getFruitAtLocation(lastPosX,lastPosY); 
			// Random.Range(0,6) yields 0 to 5, so a drop happens on about one move in six, and
			// only while a fruit still sits on the vacated cell.
			if (Random.Range(0,6) == 1 && currentFruit)
			{
				if (DropGhost)
				{
					// The new Ghost gets only its grid coordinates here; its own Start registers
					// it in the ghost map.
					GameObject ghostObject = Instantiate(GhostPrefab, new Vector3(lastPosX, lastPosY, 0.6f), Quaternion.identity);
					
					Ghost curGhost = ghostObject.GetComponent<Ghost>();
					curGhost.column = lastPosX;
					curGhost.row = lastPosY;
				} else {
					// The pumpkin replaces the fruit outright. It becomes the cell's game object,
					// the cell's map item is set to 50, the fruit goes back to PoolManager and the
					// fruit slot is cleared.
					GameObject pumpkinObject = Instantiate(PumpkinPrefab, new Vector3(lastPosX, lastPosY, 1), Quaternion.identity);
					Pumpkin pumpkin = pumpkinObject.GetComponent<Pumpkin>();
					pumpkin.column = lastPosX;
					pumpkin.row = lastPosY;
					manager.getLevel().setGameObjectLocation(lastPosX,lastPosY,pumpkinObject);
					manager.getLevel().setLevelMapItemAtLocation(lastPosX,lastPosY,50);
					PoolManager.getInstance().cacheFruit(currentFruit);
					manager.getLevel().setFruitLocation(lastPosX,lastPosY,null);
				}
				manager.PlaySound(ItemDropSound, 1f);
			}
			
			
	
			// This flag is set before the coroutine starts, so any repeating RunAround calls and
			// Update skip until the ghost arrives.
			isMoving = true;
			GetComponent<Renderer>().material = MoveRightMaterial;
			RightDirection = true;
			// Facing depends only on the horizontal direction; a purely vertical move keeps the
			// right-facing material.
			if (column < lastPosX)
			{
				GetComponent<Renderer>().material = MoveLeftMaterial;
				RightDirection = false;
			}
			
			StartCoroutine(MoveToPosition());
		}
	}


	IEnumerator MoveToPosition ()
	{
		manager.PlaySound(MoveSound, 1f);
		// Both distances are captured once, so both axes finish together. For example, a 3-column,
		// 1-row move at speed 3 advances 9 and 3 units per second and ends after about a third of
		// a second.
		float xMoveSize = Mathf.Abs(transform.position.x - column);
		float yMoveSize = Mathf.Abs(transform.position.y - row);
		// Exact float comparison still terminates, because each axis is clamped onto the integer
		// target once it overshoots.
		while (transform.position.x != column || transform.position.y != row) {
			Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, 0.5f);
			if (transform.position.x < column) {
				newPosition.x += (moveSpeed * Time.deltaTime * xMoveSize);
				if (newPosition.x > column) {
					newPosition.x = column;
				}
			} else if (transform.position.x > column) {
				newPosition.x -= (moveSpeed * Time.deltaTime * xMoveSize);
				if (newPosition.x < column) {
					newPosition.x = column;
				}
			}
			
			if (transform.position.y < row) {
				newPosition.y += (moveSpeed * Time.deltaTime * yMoveSize);
				if (newPosition.y > row) {
					newPosition.y = row;
				}
			} else if (transform.position.y > row) {
				newPosition.y -= (moveSpeed * Time.deltaTime * yMoveSize);
				if (newPosition.y < row) {
					newPosition.y = row;
				}
			}
			
			
			transform.position = newPosition;
			yield return null;
		}
		
		if (RightDirection)
		{
			GetComponent<Renderer>().material = RightSide;
		} else 
		{
			GetComponent<Renderer>().material = LeftSide;
		}
		
		// This is cleared before the chained RunAround, otherwise the busy check would reject the
		// next move.
		isMoving = false;
		
		// Random.Range(0,3) gives 0 to 2, so two arrivals in three chain straight into another
		// move, which starts its own coroutine.
		if (Random.Range(0,3) != 1)
		{
			RunAround();
		}
		
		yield return null;
	}

	void Update ()
	{
		if (isMoving)
		{
			return;
		}
	
		// The frame counter advances framesPerSecond frames per second and wraps once it passes
		// the tile count (25 for a 5 by 5 sheet).
		index += Time.smoothDeltaTime * framesPerSecond;
		if (index > uvAnimationTileX * uvAnimationTileY)
		{
			index = 0;
		}
		Vector2 size = new Vector2(1.0f/uvAnimationTileX,1.0f/uvAnimationTileY);
		// The frame number becomes a column and a row, with rows counted from the top of the
		// texture. Index 7.3 gives frame 7, so u = 2 and v = 1, and the offset is (0.4, 0.6).
		var u = Mathf.FloorToInt(Mathf.FloorToInt(index) % uvAnimationTileX);
	    var v = Mathf.FloorToInt(Mathf.FloorToInt(index) / uvAnimationTileX);
		Vector2 offset = new Vector2(u*size.x,1.0f-size.y-(v*size.y));
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
	
	public void OnHit ()
	{
		// With the default health of 4, three hits only shrink health and the fourth destroys the
		// ghost.
		if (health > 1) {
			manager.PlaySound(GhostHitSound, 1f);
			health--;
			StartCoroutine(HitEffect());
		} else
		{
			manager.PlaySound(GhostKillSound, 1f);
			Instantiate(DestroyEffect, transform.position, Quaternion.identity);
			manager.getLevel().setGhostLocation(column, row, null);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Width and height both follow the current x scale, growing by 0.09 a frame for 15 frames and
	/// then shrinking by the same amount. The net change is zero even when two pulses overlap.
	/// </summary>
	IEnumerator HitEffect () {
		for (int i = 0; i < 15; i++) {
			Vector3 newScale = transform.localScale;
			newScale.x = newScale.y = (newScale.x + 0.09f);
			transform.localScale = newScale;
			yield return null;
		}
		
		for (int i = 0; i < 15; i++) {
			Vector3 newScale = transform.localScale;
			newScale.x = newScale.y = (newScale.x - 0.09f);
			transform.localScale = newScale;
			yield return null;
		}
		
		yield return null;
	}
}
