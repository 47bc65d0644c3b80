using UnityEngine;

/// <summary>
/// Script of the fruit prefab. Its tag is its colour: blue, green, red, orange, white or yellow.
/// A fruit that carries a Bomb is a bomb; ice locks a fruit by freezing it.
/// </summary>
public class Fruit : MonoBehaviour
{
	public int column;
	public int row;
	public bool isLanded;

	private bool locked;

	/// <summary>
	/// Puts the fruit on its cell, landed and unlocked, and shows it (a pooled fruit is hidden).
	/// </summary>
	public void Place(int column, int row)
	{
		this.column = column;
		this.row = row;
		isLanded = true;
		locked = false;
		GetComponent<Renderer>().material.color = Color.white;
		transform.position = new Vector3(column, row, 0.7f);
		gameObject.SetActive(true);
	}

	public bool isLocked()
	{
		return locked;
	}

	/// <summary>
	/// A fruit returned to the pool is hidden and off the board.
	/// </summary>
	public bool isDestroyed()
	{
		return !gameObject.activeSelf;
	}

	public bool isBomb()
	{
		return GetComponent<Bomb>() != null;
	}

	/// <summary>
	/// Locks the fruit under ice, tinted pale blue, deeper blue for angry ice.
	/// </summary>
	public void Freeze(bool angry)
	{
		locked = true;
		GetComponent<Renderer>().material.color = angry ? new Color(0.5f, 0.7f, 1f) : new Color(0.75f, 0.9f, 1f);
	}
}
