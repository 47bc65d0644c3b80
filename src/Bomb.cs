/*
 * Runs a countdown bomb that tints itself from its tag and steps through countdown frames as its
 * phase drops every CountDownDelaySeconds. At phase 1 it explodes, growing in scale while the
 * blast frames play. If the blast frames run out while its Fruit component is not destroyed, the
 * game ends and the bomb removes itself.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public int CountDownDelaySeconds = 8;

	private GameManager manager;
	public Material[] materials;
	private bool destroyed = false;
	private float timer=0;
	
	private int oddCounter;
	/// <summary>
	/// Phase starts at 7 and drops by one per delay, and reaching 1 triggers the explosion. With
	/// the default 8-second delay this takes 48 seconds unless SetPhase changes it.
	/// </summary>
	private float phase = 7;
	
	public bool isExploded = false;

	private Fruit fruitRef;

	public float uvAnimationTileX = 7;
	public float uvAnimationTileY = 5;
	public float speed = 0.4f;

	void Awake(){
		manager = GameManager.getInstance ();
	}
	void Start () {
		fruitRef = GetComponent<Fruit> ();
		// The first material is applied before the switch, so a tag not listed keeps it.
		GetComponent<Renderer>().material = materials[0];
		switch (tag) {
			case "blue":
				GetComponent<Renderer>().material = materials[0];
				break;
			case "green":
				GetComponent<Renderer>().material = materials[1];
				break;
			case "red":
				GetComponent<Renderer>().material = materials[2];
				break;
			case "orange":
				GetComponent<Renderer>().material = materials[3];
				break;
			case "white":
				GetComponent<Renderer>().material = materials[4];
				break;
			case "yellow":
				GetComponent<Renderer>().material = materials[5];
				break;
			default:
				break;
		}
		SetFrame (0);
	}
	void Update () {

		// Before exploding, the bomb waits while the game is not Ready. Once exploded it keeps
		// running whatever the status, though it is still gated on allowMove.
		if (manager.GameStatus != GameManager.GameStatusList.Ready && !isExploded)
			return;

		if (!manager.allowMove)
			return;

		// destroyed is set on the update that reaches the last frame, so this check acts on the
		// following update.
		if (destroyed && !fruitRef.isDestroyed()) {
			GameManager.getInstance().GameOver();
			Destroy(gameObject);	
			return;
		}
		timer+=Time.deltaTime;
		float myFrame = 0;
		if (phase > 1) {
			if (timer > CountDownDelaySeconds) {
				timer = 0;
				phase--;
			}
			// Phases 7 and 6 both show frame 0, and phases 5 to 2 show frames 2, 4, 6 and 8. Every
			// sixth update the odd frame after these is shown for one update, which makes the bomb
			// flicker.
			myFrame = (6-Mathf.Clamp(phase,2,6)) * 2;
			oddCounter++;
			if(oddCounter>5)
			{
				oddCounter = 0;
				myFrame+=1;
			}
		} else {
			// timer was reset when phase reached 1, so the frame starts at 14 and the scale at 0,
			// and both grow by 10 per second.
			if(!isExploded)
			{
				GameManager.getInstance().OnBombExplode();
				isExploded = true;
				transform.position =new Vector3(transform.position.x,transform.position.y,0.8f);
			}
			myFrame = 14+(timer*10);
			Vector3 theScale = transform.localScale;
			theScale.x = theScale.y = myFrame-14;
			transform.localScale = theScale;
		}

		// The sheet holds 35 frames. The blast frame reaches 35 after 2.1 seconds, where it is
		// clamped and marks the end.
		if (myFrame >= uvAnimationTileX*uvAnimationTileY) {
			destroyed = true;
			myFrame = uvAnimationTileX*uvAnimationTileY;
		}
		SetFrame (myFrame);
	}
	public void SetPhase(int newPhase)
	{
		phase = newPhase;
	}
	/// <summary>
	/// Frames use the same top-down row layout as the stones. For example, frame 14 on the 7x5
	/// sheet is column 0, row 2, giving offset (0, 0.4).
	/// </summary>
	private void SetFrame(float frameNumber)
	{

		Vector2 offset = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		int uIndex = Mathf.FloorToInt(frameNumber % uvAnimationTileX);
		int vIndex = Mathf.FloorToInt(frameNumber / uvAnimationTileX);
		
		Vector2 uvOffset = new Vector2(uIndex * offset.x, 1.0f - offset.y - vIndex*offset.y);
		
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", uvOffset);
		GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", offset);
	}
}
