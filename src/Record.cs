/*
 * Records named gesture templates with the mouse. Holding the left button collects screen-space
 * points and mirrors them on a red LineRenderer ten units in front of the camera. The OnGUI name
 * field and its Add and Remove buttons store or delete the current stroke in the dictionary loaded
 * from GestureHelper, saving the whole dictionary after each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class Record : MonoBehaviour 
{
	LineRenderer	lineObject;
	List<Vector2>	points;
	Vector3			mousePos;

    string mInputName;
    Dictionary<string, List<Vector2>> mGestures;

	void Awake () 
	{
		lineObject = gameObject.AddComponent<LineRenderer>();
		lineObject.material = new Material (Shader.Find ("Particles/Additive"));
		lineObject.SetVertexCount (0);
		lineObject.SetWidth (0.1f, 0.1f);
		lineObject.SetColors (Color.red, Color.red);
        lineObject.useWorldSpace = true;

		points = new List<Vector2>();

        mInputName = string.Empty;
        mGestures = GestureHelper.loadGesture();
	}
	
	void Update () 
	{
        ctrlInput();
		tickLogic ();
	}

    void OnGUI()
    {
        int textEditWidth = 150;

        mInputName = UnityEngine.GUI.TextField(new UnityEngine.Rect(50, 10, textEditWidth, 30), mInputName, 15);

        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50 + textEditWidth + 10, 10, 50, 30), "Add"))
        {
            if (points.Count > 2)
            {
                addGesture(mInputName, points);
            }
        }

        if (UnityEngine.GUI.Button(new UnityEngine.Rect(50 + textEditWidth + 10 + 60, 10, 80, 30), "Remove"))
        {
            removeGesture(mInputName);
        }
    }

    void addGesture(string name, List<Vector2> points)
    {
        // A copy is stored because points is cleared at the next press; an existing entry with the
        // same name is replaced.
        mGestures[name] = new List<Vector2>(points.ToArray());
        GestureHelper.saveGesture(mGestures);
    }

    void removeGesture(string name)
    {
        if (mGestures.Remove(name))
            GestureHelper.saveGesture(mGestures);
    }
    
    void ctrlInput()
    {
        // hotControl 0 means no GUI control owns the mouse, so clicks on the text field and
        // buttons do not start or extend a stroke.
        if (Input.GetMouseButtonDown(0) && UnityEngine.GUIUtility.hotControl == 0)
        {
            points.Clear();
            points.Add(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            this.lineObject.SetVertexCount(1);
            this.lineObject.SetPosition(0, Camera.main.ScreenToWorldPoint(new Vector3(
                Input.mousePosition.x, Input.mousePosition.y, 10.0f)));
        }

        if (Input.GetMouseButton(0) && UnityEngine.GUIUtility.hotControl == 0)
        {
            Vector2 vec = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Skips frames where the pointer has not moved, including the press frame, whose point
            // was already added above.
            if (points.Count > 0 && points[points.Count - 1] != vec)
            {
                points.Add(vec);
                this.lineObject.SetVertexCount(points.Count);
                this.lineObject.SetPosition(
                    points.Count - 1, Camera.main.ScreenToWorldPoint(
                    new Vector3(Input.mousePosition.x,
                        Input.mousePosition.y, 10.0f)));
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
        }    
    }

	void tickLogic()
    {
	}
}
