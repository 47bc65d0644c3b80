using UnityEngine;

/// <summary>
/// One-shot sprite-sheet effect: steps the material's texture offset through the sheet's frames,
/// left to right and top to bottom, like the board pieces do. After the last frame a Cached effect
/// hides itself for the next Play; any other destroys itself.
/// </summary>
public class UVAnimation : MonoBehaviour
{
	public float uvAnimationTileX = 5f; //Here you can place the number of columns of your sheet.
	public float uvAnimationTileY = 5f; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 20f;

	/// <summary>
	/// A paused effect keeps its frame until Play.
	/// </summary>
	public bool Paused = false;
	public bool Cached = false;

	private float index = 0;

	void Update()
	{
		if (Paused) {
			return;
		}

		index += Time.smoothDeltaTime * framesPerSecond;

		if (index >= uvAnimationTileX * uvAnimationTileY) {
			if (Cached) {
				Paused = true;
				gameObject.SetActive(false);
			} else {
				Destroy(gameObject);
			}
			return;
		}

		SetFrame(index);
	}

	/// <summary>
	/// Shows the effect (its object may have been deactivated or its renderer disabled while it
	/// waited) and runs it from the first frame.
	/// </summary>
	public void Play()
	{
		index = 0;
		Paused = false;
		gameObject.SetActive(true);
		GetComponent<Renderer>().enabled = true;
		SetFrame(0);
	}

	private void SetFrame(float frameNumber)
	{
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		int u = Mathf.FloorToInt(Mathf.FloorToInt(frameNumber) % uvAnimationTileX);
		int v = Mathf.FloorToInt(Mathf.FloorToInt(frameNumber) / uvAnimationTileX);

		// Frame rows are counted from the top of the sheet, since texture V starts at the bottom.
		Vector2 offset = new Vector2(u * size.x, 1.0f - size.y - (v * size.y));

		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
}
