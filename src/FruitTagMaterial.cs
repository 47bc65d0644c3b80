/*
 * Picks this renderer's material from the GameObject's tag at startup. The tags blue, green, red,
 * orange, white and yellow map to slots 0 to 5, and any other tag keeps slot 4.
 */
using UnityEngine;

public class FruitTagMaterial : MonoBehaviour
{
	public Material[] materials;
	void Start ()
	{
		GetComponent<Renderer>().material = materials[4];
		switch (this.tag)
		{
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
		}
	}
}
