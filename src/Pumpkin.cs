/*
 * Represents a pumpkin on a grid cell whose column and row are set by its spawner. Hit plays a
 * ten-frame growth, then hides it, spawns an explosion, sets the level map item at its cell to 1
 * and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Pumpkin : MonoBehaviour
{
	private GameManager manager;
	public int column;
	public int row;
	
	public GameObject DustEffect;
	public GameObject ExplosionEffect;
	
	void Awake()
	{
		manager = GameManager.getInstance();
	}
	
	void Update ()
	{

	}
	
	public void Hit ()
	{
		StartCoroutine(HitEffect());
	}
	
	IEnumerator HitEffect () {
		for (int i = 0; i < 10; i++) {
			Vector3 newScale = transform.localScale;
			newScale.x += 0.1f;
			newScale.y += 0.1f;
			// Width and height grow by 0.1 a frame, ending 1.0 larger, while depth is pinned at
			// 0.8.
			newScale.z = 0.8f;
			transform.localScale = newScale;
			yield return null;
		}
		
		GetComponent<Renderer>().enabled = false;
		Instantiate(ExplosionEffect, new Vector3(transform.position.x,transform.position.y, 0.7f), Quaternion.identity);
		manager.getLevel().setLevelMapItemAtLocation(column,row,1);
		Destroy(gameObject);
		yield return null;
	}
}
