/*
 * Shows a pooled quad that draws one frame from a sprite-sheet material: either a large message
 * centred on the level grid or a small score popup at a given point. Each Show method resets scale
 * and alpha, picks the atlas frame by setting the texture offset and scale, places the object,
 * then starts a coroutine that animates it and hands it back to PoolManager at the end. Because
 * the object is reused from the pool, every show has to restore the state the previous animation
 * changed.
 */
using UnityEngine;
using System.Collections;

public class ScoreText : MonoBehaviour
{

    private GameManager manager;
    public Material MessagesMaterial;
    public Material ScoresMaterial;
    /// <summary>
    /// Message atlas width-to-height ratio, set by ShowMessage and used by ShowMessageEffect to
    /// derive height from the growing width.
    /// </summary>
    private float Ratio = 1.0f;

    private void Awake()
    {
        manager = GameManager.getInstance();
    }

    public void ShowMessage(int messageId)
    {
        // Reset scale, which ShowMessageEffect enlarged on a previous use.
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        GetComponent<Renderer>().material = MessagesMaterial;
        Color color = GetComponent<Renderer>().material.color;
        // Alpha was faded out by the previous animation, so it is restored to opaque.
        color.a = 1f;
        GetComponent<Renderer>().material.color = color;
        Ratio =  2878f/1000f;

        var FrameNumberInTheRow = 4f;
        var FrameNumberInTheColumn = 5f;

        // Messages use a 4 by 5 atlas. For example, messageId 6 gives u = 2 and v = 1, so the
        // offset is (0.5, 0.6). Offsets count from the bottom, so row 0 is the top row.
        Vector2 size = new Vector2(1.0f / FrameNumberInTheRow, 1.0f / FrameNumberInTheColumn);
        int u = Mathf.FloorToInt(messageId % FrameNumberInTheRow);
        int v = Mathf.FloorToInt(messageId / FrameNumberInTheRow);
        Vector2 offset = new Vector2(u * size.x, 1 - size.y - (v * size.y));
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);

        var offsetz = 0.320f;
        // Messages 7 and 8 are drawn at a slightly different depth from the others.
        if(messageId==7) offsetz = 0.3f;
		if(messageId==8) offsetz = 0.3f;
        // Centres the message on the grid; for 9 columns, x = (9 - 1) / 2 = 4.
        transform.position = new Vector3((manager.getLevel().GetColumns() - 1) / 2.0f, (manager.getLevel().GetRows() - 1) / 2.0f, offsetz);
        StartCoroutine(ShowMessageEffect(messageId));

    }

    public void ShowScore(int newScore, float x, float y)
    {
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        GetComponent<Renderer>().material = ScoresMaterial;
        Color color = GetComponent<Renderer>().material.color;
        color.a = 1f;
        GetComponent<Renderer>().material.color = color;

        var FrameNumberInTheRow = 10f;
        var FrameNumberInTheColumn = 1f;

        // Maps the score to one of 10 frames in a single row. For example, 50 gives 4, and 200
        // gives 19, which clamps to 9. Any score below 20 gives 0, since integer division
        // truncates -5 / 10 to 0.
        int selectedScore = (newScore - 10) / 10;
        if (selectedScore < 0) selectedScore = 0;
        if (selectedScore > 9) selectedScore = 9;
        Vector2 size = new Vector2(1.0f / FrameNumberInTheRow, 1.0f / FrameNumberInTheColumn);

        int u = Mathf.FloorToInt(selectedScore % FrameNumberInTheRow);
        int v = Mathf.FloorToInt(selectedScore / FrameNumberInTheRow);

        Vector2 offset = new Vector2(u * size.x, 1 - size.y - (v * size.y));
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);

        transform.position = new Vector3(x, y, 0.35f);
        StartCoroutine(FadeEffect());
    }


    IEnumerator FadeEffect()
    {
        // Rises 0.4 units over 40 frames. Alpha drops only on frames 21 to 39, 19 steps of 0.05,
        // ending near 0.05 before the object is pooled.
        for (int i = 0; i < 40; i++)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z);
            Color color = GetComponent<Renderer>().material.color;
            if (i > 20)
            {
                color.a -= 0.05f;
            }
            GetComponent<Renderer>().material.color = color;
            yield return null;
        }

        PoolManager.getInstance().CacheScoreText(this);

        yield return null;
    }

    IEnumerator ShowMessageEffect(int messageId)
    {
        // Width grows by MaxWidth / 15 per frame for 15 frames. With 8 columns and messageId 7,
        // MaxWidth is 5, so x goes from 1 to 6 and y to about 6 / 2.878 ≈ 2.08.
        var MaxWidth = manager.getLevel().GetColumns() / 2f;
        if (messageId >= 7) MaxWidth+=1;
        for (int i = 0; i < 15; i++)
        {
            Vector3 localScale = transform.localScale;
            localScale.x += (MaxWidth) / 15f;
            localScale.y = localScale.x/Ratio;
            transform.localScale = localScale;
            yield return null;
        }
        // Hold time before fading: none for ids below 7, 0.7 s for 7 and 8, and 1.5 s above 8.
        if(messageId==7 || messageId == 8) yield return new WaitForSeconds(0.7f);
        if(messageId>8) yield return new WaitForSeconds(1.5f);

        // Slower rise than a score, 0.08 units in total, with the same alpha fade.
        for (int i = 0; i < 40; i++)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.002f, transform.position.z);
            Color color = GetComponent<Renderer>().material.color;
            if (i > 20)
            {
                color.a -= 0.05f;
            }
            GetComponent<Renderer>().material.color = color;
            yield return null;
        }
        PoolManager.getInstance().CacheScoreText(this);

        yield return null;
    }

}
