/*
 * Handles a multi-health brick. A hit lowers health, swaps the material to match the new level and
 * plays that level's optional effect. At zero health it plays the destroy effect, writes 1 to its
 * level map cell and removes itself.
 */
using UnityEngine;

public class Brick : MonoBehaviour {

	public Material BrokenMat;
	public Material WallMat;
	public Material ChainedWalMat;
	public int health;
	public int column;
	public int row;
	
	public GameObject FirstHitEffect;
	public GameObject SecondHitEffect;
	public GameObject ThirdHitEffect;
	public GameObject DestroyEffect;
	private UVAnimation FirstHitAnimation;
	private UVAnimation SecondHitAnimation;
	private UVAnimation ThirdHitAnimation;
	private UVAnimation DestroyEffectAnimation;
	public string color = string.Empty;

	/// <summary>
	/// Each effect prefab is optional. Assigned ones are spawned once at z 0.8, hidden and paused,
	/// while missing ones leave their animation null so onHit skips them.
	/// </summary>
	void Start () {
		Vector3 effectPos = new Vector3 (
			transform.position.x,
			transform.position.y,
			0.8f
		);
		if (FirstHitEffect) {
			GameObject effect = Instantiate(FirstHitEffect, effectPos, Quaternion.identity);
			effect.SetActive(false);
			FirstHitAnimation = effect.GetComponent<UVAnimation>();
			FirstHitAnimation.Paused = true;
		}
		if (SecondHitEffect) {
			GameObject effect = Instantiate(SecondHitEffect, effectPos, Quaternion.identity);
			effect.SetActive(false);
			SecondHitAnimation = effect.GetComponent<UVAnimation>();
			SecondHitAnimation.Paused = true;
		}
		if (ThirdHitEffect) {
			GameObject effect = Instantiate(ThirdHitEffect, effectPos, Quaternion.identity);
			effect.SetActive(false);
			ThirdHitAnimation = effect.GetComponent<UVAnimation>();
			ThirdHitAnimation.Paused = true;
		}
		if (DestroyEffect) {
			GameObject effect = Instantiate(DestroyEffect, effectPos, Quaternion.identity);
			effect.SetActive(false);
			DestroyEffectAnimation = effect.GetComponent<UVAnimation>();
			DestroyEffectAnimation.Paused = true;
		}
	}

	/// <summary>
	/// Health after the hit picks the look: 3 gives the chained material, 2 the wall material and 1
	/// the broken one. Values above 3 change nothing, and values below zero do nothing at all.
	/// </summary>
	public void onHit()
	{
		health--;
		if (health == 1) {
			gameObject.GetComponent<Renderer>().material = BrokenMat;
			if(ThirdHitAnimation)
			{
				ThirdHitAnimation.Play();
			}
		} else if (health == 2) {
			gameObject.GetComponent<Renderer>().material = WallMat;
			if(SecondHitAnimation)
			{
				SecondHitAnimation.Play();
			}
		} else if (health == 3) {
			gameObject.GetComponent<Renderer>().material = ChainedWalMat;
			if(FirstHitAnimation)
			{
				FirstHitAnimation.Play();
			}
		}
		// Zero is checked apart from the chain above, since none of those branches match it.
		if(health==0)
		{
			if(DestroyEffectAnimation)
			{
				DestroyEffectAnimation.Play();
			}
			GameManager.getInstance().getLevel().setLevelMapItemAtLocation(column, row, 1);
			Destroy(gameObject);
		}
	}
}
