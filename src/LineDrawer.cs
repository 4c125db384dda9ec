/*
 * Draws one gesture stroke with its own LineRenderer. Callers append points with AddPoint, then
 * EndDraw starts a one-second fade, after which the created material and the whole GameObject are
 * destroyed.
 */
using UnityEngine;

public class LineDrawer : MonoBehaviour 
{
    LineRenderer lineObject;
    int pointCount;
    readonly Color LineColor = new Color(0f, 1f, 0f, 1f);
    readonly float FadeOutTime = 1f;
    /// <summary>
    /// A negative value means no fade has started; EndDraw sets it to 0 and Update adds elapsed
    /// time to it.
    /// </summary>
    float fadeOutCount = -1f;

	void Start () 
    {
        this.lineObject = base.GetComponent<LineRenderer>();
        this.lineObject.material = new Material(Shader.Find("Sprites/Default"));
        this.lineObject.SetVertexCount(0);
        this.lineObject.SetWidth(0.1f, 0.1f);
        this.lineObject.SetColors(LineColor, LineColor);
        this.lineObject.sortingLayerName = "Gesture";
	}

    void Update()
    {
        if (this.fadeOutCount < 0)
            return;

        this.fadeOutCount += Time.deltaTime;

        if (this.fadeOutCount >= FadeOutTime)
        {
            Destroy(this.lineObject.material);
            Destroy(base.gameObject);
        }
        else
        {
            // Alpha falls linearly, for example to 0.75 after 0.25 s.
            Color color = new Color(LineColor.r, LineColor.g, LineColor.b,
                Mathf.Lerp(1f, 0f, this.fadeOutCount / FadeOutTime));

            this.lineObject.SetColors(color, color);
        }
    }

    public void AddPoint(Vector3 point)
    {
        this.lineObject.SetVertexCount(this.pointCount + 1);
        this.lineObject.SetPosition(this.pointCount++, point);
    }

    public void EndDraw()
    {
        this.fadeOutCount = 0;
    }
}
