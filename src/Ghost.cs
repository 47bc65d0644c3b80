/*
 * Runs a grid enemy that wanders onto neighbouring fruit cells, keeping the level's ghost map
 * current. It tilts while sliding and blinks from a sprite sheet whose row reflects its remaining
 * health. Start registers it and schedules RunAround every MovingDelay seconds. RunAround claims a
 * free neighbouring cell and starts MoveToPosition, which calls manager.CheckGameOver on arrival
 * and may chain another move. OnHit lowers health, speeds the ghost up and shifts its animation
 * down a row; the last hit clears its cell, notifies Achievements and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class Ghost : MonoBehaviour
{
	public GameObject DestroyEffect;
	public int health = 3;
	
	public AudioClip GhostHitSound;
	public AudioClip GhostKillSound;
	
	public int column;
	public int row;
		
	private GameManager manager;
	private float index;
	private bool isMoving;
	
	private float moveSpeed = 2f;
	
	public float uvAnimationTileX = 7f; //Here you can place the number of columns of your sheet.
	public float uvAnimationTileY = 3f; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 20f;
	
	public float blinkDelay = 4f;
	
	int lastPosX = -1;
	int lastPosY = -1;
	
	int MovingDelay = 6;
	
	void Awake()
	{
		manager = GameManager.getInstance();
	}


	void Start ()
	{
		moveSpeed+= manager.getLevel().getDifficulty()/4;
		// At zero speed MoveToPosition would never arrive, so speed falls back to 1.
		if (moveSpeed == 0)
		{
			moveSpeed = 1;
		}
		// The first run comes after a random 6 to 15 seconds (the integer upper bound 16 is
		// excluded) and then repeats every 6 seconds.
		InvokeRepeating("RunAround", Random.Range(MovingDelay,MovingDelay+10), MovingDelay);
		manager.getLevel().setGhostLocation(column, row, gameObject);
	}

	void RunAround()
	{
		// Stop when he's busy
		if (isMoving || manager.GameStatus != GameManager.GameStatusList.Ready)
		{
			return;
		}
		
		
		// Collect the free neighbouring fruits
		List<Fruit> fruitList = new List<Fruit>();
		
		Fruit fruitAtLocation;
		// A neighbour qualifies only if a fruit is there, no ghost occupies the cell, and the
		// fruit is neither locked nor destroyed.
		fruitAtLocation = manager.getLevel().getFruitAtLocation(column-1, row);
		if (fruitAtLocation && !manager.getLevel().getGhostAtLocation(column-1,row) && !fruitAtLocation.isLocked() && !fruitAtLocation.isDestroyed()) {
			fruitList.Add(fruitAtLocation);
		}
		
		fruitAtLocation = manager.getLevel().getFruitAtLocation(column+1, row);
		if (fruitAtLocation && !manager.getLevel().getGhostAtLocation(column+1, row) && !fruitAtLocation.isLocked() && !fruitAtLocation.isDestroyed()) {
			fruitList.Add(fruitAtLocation);
		}
		
		fruitAtLocation = manager.getLevel().getFruitAtLocation(column, row-1);
		if (fruitAtLocation && !manager.getLevel().getGhostAtLocation(column,row-1) && !fruitAtLocation.isLocked() && !fruitAtLocation.isDestroyed()) {
			fruitList.Add(fruitAtLocation);
		}
		
		fruitAtLocation = manager.getLevel().getFruitAtLocation(column, row+1);
		if (fruitAtLocation && !manager.getLevel().getGhostAtLocation(column,row+1) && !fruitAtLocation.isLocked() && !fruitAtLocation.isDestroyed()) {
			fruitList.Add(fruitAtLocation);
		}
		
		// Shuffle the list
		for (int i = 0; i < fruitList.Count; i++) {
			// Fisher-Yates shuffle: each slot swaps with a random slot from itself to the end, so
			// neighbours are tried in a uniformly random order.
			Fruit temp = fruitList[i];
			int randomIndex = Random.Range(i, fruitList.Count);
			fruitList[i] = fruitList[randomIndex];
			fruitList[randomIndex] = temp;
		}
		
		for (int i = 0; i < fruitList.Count; i++) {
			Fruit targetFruit = fruitList[i];

			if (targetFruit) // check to see if the fruit is gone ( destroyed )
			{
				
				// The cell this ghost just left is skipped unless it is the only candidate, which
				// keeps the ghost from bouncing straight back.
				if ((targetFruit.column != lastPosX || targetFruit.row != lastPosY) || fruitList.Count == 1) {
					// Target has changed because of a move or an explosion
					if (!targetFruit.isLocked() && !targetFruit.isDestroyed() && !manager.getLevel().getGhostAtLocation(targetFruit.column,targetFruit.row)) {
						// Not being busy with something else
						
						isMoving = true;
						// The old cell is cleared before the new one is set, so the ghost map
						// holds this ghost at one cell.
						manager.getLevel().setGhostLocation(column, row, null);
						lastPosX = column;
						lastPosY = row;
						
						this.column = targetFruit.column;
						this.row = targetFruit.row;
						manager.getLevel().setGhostLocation(column, row, gameObject);
						
						
						// Rotation animation
						if (column < lastPosX) {
							// The ghost tilts 20 degrees toward a horizontal move and stays
							// upright for a vertical one; arrival resets the tilt to 0.
							transform.eulerAngles = new Vector3(0, 0, 20);
						}
						else if (column > lastPosX) {
							transform.eulerAngles = new Vector3(0, 0, -20);
						}
						else if (row > lastPosY) {
							transform.eulerAngles = new Vector3(0, 0, 0);
							
						}
						else if (row < lastPosY) {
							transform.eulerAngles = new Vector3(0, 0, 0);
						}
						
						StartCoroutine(MoveToPosition());
						// Only one move starts per call; the remaining candidates are ignored.
						break;
					}
				}
			}
		}
	}


	IEnumerator MoveToPosition ()
	{
		// Each frame moves each axis up to moveAmount toward the target and clamps it there. The
		// loop ends on the first frame where neither axis moves.
		bool hasChanged = true;
		while (hasChanged) {
			float xPosition = transform.position.x;
			float yPosition = transform.position.y;
			// At speed 2, one cell takes about half a second.
			float moveAmount = moveSpeed * Time.smoothDeltaTime;
			
			hasChanged = false;
			if (yPosition > row) {
				yPosition-= moveAmount;
				if (yPosition < row)
				{
					yPosition = row;
				}
				hasChanged = true;
			}
			
			if (yPosition < row) {
				yPosition+= moveAmount;
				if (yPosition > row)
				{
					yPosition = row;
				}
				hasChanged = true;
			}
			
			if (xPosition > column) {
				xPosition-= moveAmount;
				if (xPosition < column)
				{
					xPosition = column;
				}
				hasChanged = true;
			}
			
			if (xPosition < column) {
				xPosition+= moveAmount;
				if (xPosition > column)
				{
					xPosition = column;
				}
				hasChanged = true;
			}
			
			
			if (hasChanged) {
				transform.position = new Vector3(	
									xPosition,
									yPosition,
									0.6f
									);
			} else
			{
				hasChanged = false;
				// The game-over check runs once the ghost has settled, one frame before the loop
				// exits.
				manager.CheckGameOver();
			}
			yield return null;
		}
		
		// This is cleared before the chained RunAround so that call is not rejected as busy.
		isMoving = false;
		
		
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		
		
		// Random.Range(0,3) gives 0 to 2, so two arrivals in three chain into another move.
		if (Random.Range(0,3) != 0)
		{
			RunAround();
		}
		
		yield return null;
	}

	void Update ()
	{
		// The ghost holds its frame for blinkDelay seconds and then plays the row's frames at
		// framesPerSecond. Passing the row's end rewinds to the row start and restarts the 4
		// second wait.
		if (blinkDelay > 0)
		{
			blinkDelay -= Time.smoothDeltaTime;
		} 
		else 
		{
			index += Time.smoothDeltaTime * framesPerSecond;
		}
		
		// Each health level owns one 7-frame row of the 7 by 3 sheet: health 3 starts at frame 0,
		// health 2 at 7 and health 1 at 14. At health 2, the index wraps back to 7 once it passes
		// 14.
		int blinkOffset = (3-health) * 7;
		if (index > (7 + blinkOffset))
		{
			index = blinkOffset;
			blinkDelay = 4f;
		}

		Vector2 size = new Vector2(1.0f/uvAnimationTileX,1.0f/uvAnimationTileY);
		var u = Mathf.FloorToInt(Mathf.FloorToInt(index) % uvAnimationTileX);
	    var v = Mathf.FloorToInt(Mathf.FloorToInt(index) / uvAnimationTileX);
		// Rows are counted from the top of the texture: v = 1 gives a y offset of 1 - 1/3 - 1/3 =
		// 1/3.
		Vector2 offset = new Vector2(u*size.x,1.0f -size.y-(v*size.y));
		
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
	
	public void OnHit ()
	{
		if (health > 1) {
			manager.PlaySound(GhostHitSound, 0.8f);
			health--;
			// Adding 7 keeps the same column in the next row, matching the new blinkOffset after
			// the health drop.
			index += 7f;
			moveSpeed+= 0.5f;
			StartCoroutine(HitEffect());
		} else
		{
			manager.PlaySound(GhostKillSound,0.8f);
			Instantiate(DestroyEffect, transform.position, Quaternion.identity);
			manager.getLevel().setGhostLocation(column, row, null);
			Achievements.getInstance().OnGhostBust();
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// The ghost pulses 0.05 larger per frame for 10 frames and then back, a net change of zero.
	/// </summary>
	IEnumerator HitEffect () {
		for (int i = 0; i < 10; i++) {
			Vector3 newScale = transform.localScale;
			newScale.x = newScale.y = (newScale.x + 0.05f);
			transform.localScale = newScale;
			yield return null;
		}

		for (int i = 0; i < 10; i++) {
			Vector3 newScale = transform.localScale;
			newScale.x = newScale.y = (newScale.x - 0.05f);
			transform.localScale = newScale;
			yield return null;
		}
		
		yield return null;
	}
}
