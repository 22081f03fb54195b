/*
 * Animates a title ball each frame. Its colour, or only its alpha when isTransparent is set,
 * ping-pongs on a cycle set by duration. Meanwhile its position ping-pongs between positionOne and
 * positionTwo on duration2.
 */
using UnityEngine;

public class TitleBallAnim : MonoBehaviour
{
    public Color startColor = Color.blue;
    public Color endColor = Color.red;
    public bool isTransparent;
    private Material mat;
    public float duration = 2f; // Time for one cycle of the animation
    public float duration2 = 3f; // Time for one cycle of the movement
    private float lerpTime;
    public Vector3 positionOne;
    public Vector3 positionTwo;

    private void Start()
    {
        // Get the material component of this object
        mat = GetComponent<Renderer>().material;
        this.transform.position = positionOne;
    }

    /// <summary>
    /// Movement reads Time.time rather than lerpTime, so it runs independently of the colour cycle;
    /// with duration2 at 3, a full there-and-back trip takes 6 seconds.
    /// </summary>
    private void Update()
    {
        // Update the lerp time
        lerpTime += Time.deltaTime / duration;
        // lerpTime grows by one every duration seconds, so with duration 2 the value rises from 0
        // to 1 over 2 seconds and falls back over 2 more.
        if (isTransparent)
        {
            float alpha = Mathf.PingPong(lerpTime, 1); // 0 to 1 and then 1 to 0
            Color currentColor = mat.color;
            currentColor.a = alpha;
            mat.color = currentColor;
        }
        else
        {
            float lerpValue = Mathf.PingPong(lerpTime, 1); // 0 to 1 and then 1 to 0, color back to first color
            mat.color = Color.Lerp(startColor, endColor, lerpValue);
        }
        // Calculate the position movement lerp value
        float lerpValuePosition = Mathf.PingPong(Time.time / duration2, 1);

        // Update the position by lerping between the two positions
        this.transform.position = Vector3.Lerp(positionOne, positionTwo, lerpValuePosition);
    }
}
