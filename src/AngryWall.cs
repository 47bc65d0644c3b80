/*
 * Drives a two-health obstacle animated through a 5x5 sprite sheet by a float frame index. Full
 * health idles over frames 0-22, and a hit moves the index into a damaged loop and plays a dust
 * effect. After healDelay seconds the index runs on through a healing stretch that reports the
 * heal at frame 45 and restores full health past 55. A second hit writes 1 to its level map cell
 * and destroys it.
 */
using UnityEngine;

public class AngryWall : MonoBehaviour {

	public int health = 2;
	public GameObject DestroyEffect;
	public GameObject DustEffect;
	private UVAnimation DestroyEffectAnim;
	private UVAnimation DustEffectAnim;
	public int column;
	public int row;

	public int healDelay = 5;
	public float uvAnimationTileX = 5f;
	public float uvAnimationTileY = 5f;
	public float framesPerSecond = 20.0f;

	private GameManager manager;
	public float index;
	private bool allowHeal;
	private bool heal;
	private float HealingCounter = -1;
	private float pauseFrames;

	void Awake(){
		manager = GameManager.getInstance ();
	}
	void Start () {
		
		Vector3 effectPos = new Vector3 (
			transform.position.x,
			transform.position.y,
			0.8f
		);
		GameObject effect = Instantiate(DestroyEffect, effectPos, Quaternion.identity);
		effect.SetActive(false);
		DestroyEffectAnim = effect.GetComponent<UVAnimation>();
		DestroyEffectAnim.Paused = true;
		effect = Instantiate(DustEffect, effectPos, Quaternion.identity);
		effect.SetActive(false);
		DustEffectAnim = effect.GetComponent<UVAnimation>();
		DustEffectAnim.Cached = true;
		DustEffectAnim.Paused = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The heal timer advances only while the wall is damaged, healing is allowed, the game is
		// Ready and moves are allowed. It sets heal once and then stays off until the next hit.
		if(health<2 && allowHeal && manager.GameStatus == GameManager.GameStatusList.Ready && manager.allowMove)
		{
			HealingCounter+=Time.deltaTime;
			if(HealingCounter>healDelay){
				heal = true;
				allowHeal =	false;
				HealingCounter = 0;
			}
		}
		if (pauseFrames > 0) {
			pauseFrames-=1;
			return;
		}
		// lastFrame is read before the advance, so OnWallHeal fires only on the update where the
		// index first enters frame 45. At 20 frames per second and 60 updates per second, the
		// index stays on 45 for about three updates.
		int lastFrame = Mathf.FloorToInt (index);
		index += Time.smoothDeltaTime * framesPerSecond;

		// Passing 55 ends the healing stretch, so health is reset to 2 whatever the current state.
		if (index > 55) {
			index = 0;
			health = 2;
			heal = false;
		}

		
		if (health == 2) {
			if (index > 22)
				index = 0;
			if (Mathf.FloorToInt (index) == 6) {
				pauseFrames = 30;	
			}
			if (Mathf.FloorToInt (index) == 17) {
				pauseFrames = 30;	
			}
		}
		// Without heal, the damaged loop covers 33-44 after the jump to 23 on the hit. With heal
		// set, the 44 wrap is skipped and the index keeps climbing.
		if (health == 1) {
			if (!heal) {
				if (index > 44)
					index = 33;
			} else {
				if (Mathf.FloorToInt (index) == 45 && lastFrame != 45) {
					manager.OnWallHeal ();
				}
			}
			if (Mathf.FloorToInt (index) == 36) {
				pauseFrames = 20;	
			}
		}
		Vector2 offset = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		int uIndex = Mathf.FloorToInt(Mathf.FloorToInt(index) % uvAnimationTileX);
		int vIndex = Mathf.FloorToInt(Mathf.FloorToInt(index) / uvAnimationTileX);

		Vector2 uvOffset = new Vector2(uIndex * offset.x, 1.0f - offset.y - vIndex*offset.y);

		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", uvOffset);
		GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", offset);

	}
	/// <summary>
	/// A hit cancels holds and pending heals and restarts the heal timer. At zero health the map
	/// cell is set to 1, and only the dust effect is destroyed along with the wall.
	/// </summary>
	public void OnHit()
	{
		--health;
		pauseFrames = 0;
		if (health == 1) {
			index = 23;
			heal = false;
			HealingCounter = 0;
			allowHeal = true;	
			DustEffectAnim.Play();
		}
		if (health == 0) {
			manager.getLevel().setLevelMapItemAtLocation(column, row, 1);
			DestroyEffectAnim.Play();
			Destroy(DustEffectAnim.gameObject);
			Destroy(gameObject);
		}

	}
}
