/*
 * Turns pointer drags into magic. Each mouse press or touch gets its own list of screen points and
 * its own LineDrawer, both keyed by finger id (0 for the mouse). A point is added only when it
 * differs from the last one, and it is drawn in world space at depth 10. On release, a stroke of
 * more than three points goes to GestureHelper.IsStraightLine, and any result other than -1 is
 * passed to MonsterCreator.Current.SendMagic. Then the drawer is ended and both entries are
 * removed. Input is ignored while the time scale is zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class of Core.
/// </summary>
/// <description>Core owns all the rest components in the program. It is like the center of the head.
///				The core needs to use the gesture input and the monster should be generated after magic is released.
///	
/// </description>
public class Core : MonoBehaviour {

	public static Core Current = null;
	private Dictionary<int, List<Vector2>> points;
	private Dictionary<int, LineDrawer> linerDrawers;
	private GameObject lineDrawerPrefab;

	void Awake()
	{
		if(Current == null)
		{
			// Only the first Core becomes Current. A later one logs an error but still builds its
			// own dictionaries.
			Current = this;
		}else
		{
			Debug.LogError("Core already had instance!");
		}
		points = new Dictionary<int, List<Vector2>> ();
		linerDrawers = new Dictionary<int, LineDrawer> ();

		lineDrawerPrefab = Resources.Load<GameObject> ("Prefabs/LineDrawer");

		Dictionary<string, List<Vector2> > loaded = GestureHelper.loadGesture ();
		foreach (string i in loaded.Keys) 
		{

		}
	}

	void FixedUpdate()
	{
	}

	void Update()
	{
		if(Time.timeScale <= 0)
		{
			return;
		}

		if (Input.touchSupported) 
		{
			ctrlTouch ();
		}
		else
		{
			ctrlInput ();
		}
	}

	private void ctrlInput()
	{
		if (Input.GetMouseButtonDown (0))
		{
			// The point list is cleared and reused. The drawer is added with Add, so the press
			// needs the previous release to have removed key 0.
			if (!points.ContainsKey (0))
			{
				points.Add (0, new List<Vector2> ());
			}
			points [0].Clear ();

			GameObject go = GameObject.Instantiate (lineDrawerPrefab);
			LineDrawer ld = go.GetComponent<LineDrawer> ();
			linerDrawers.Add (0, ld);
			return;

		} else if (Input.GetMouseButton (0))
		{
			Vector2 temp = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			int lastIndex = points [0].Count;
			if (lastIndex <= 0 || points [0] [lastIndex - 1] != temp) {
				points[0].Add (temp);
				linerDrawers[0].AddPoint(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
			}

		} if (Input.GetMouseButtonUp (0))
		{
			if (points[0] != null && points [0].Count > 3)
			{
				int direction = GestureHelper.IsStraightLine (points [0]);
				if (direction != -1)
				{
					//here setup a monster
					MonsterCreator.Current.SendMagic(direction);
				}
			}
			Debug.Log ("hehe");
			linerDrawers [0].EndDraw ();
			linerDrawers.Remove (0);
			points.Remove (0);
		}
	}

	private void ctrlTouch()
	{
		for (int i = 0; i < Input.touchCount; ++i) 
		{
			Touch temp = Input.GetTouch (i);
			if (temp.phase == TouchPhase.Began) 
			{
				GameObject go = GameObject.Instantiate (lineDrawerPrefab);
				// Indexer assignment replaces any entry still stored under a reused finger id.
				points [temp.fingerId] = new List<Vector2>();
				linerDrawers[temp.fingerId] = go.GetComponent<LineDrawer>();
			} 
			else if(temp.phase == TouchPhase.Moved) 
			{
				Vector2 t = new Vector2 (temp.position.x, temp.position.y);
				if (points[temp.fingerId].Count <=0 || points [temp.fingerId] [points[temp.fingerId].Count - 1] != t) {
					points[temp.fingerId].Add (t);
					linerDrawers[temp.fingerId].AddPoint(Camera.main.ScreenToWorldPoint(new Vector3(t.x, t.y, 10)));
				}
			} 
			else if (temp.phase == TouchPhase.Ended) 
			{
				// Strokes of three points or fewer are dropped without a gesture check.
				// IsStraightLine needs at least two points.
				if (points[temp.fingerId].Count > 3)
				{
					int direction = GestureHelper.IsStraightLine (points [temp.fingerId]);
					if (direction != -1)
					{
						//here setup a monster
						MonsterCreator.Current.SendMagic(direction);
					}
				}
				linerDrawers [temp.fingerId].EndDraw ();
				points.Remove (temp.fingerId);
				linerDrawers.Remove (temp.fingerId);
			}
			else if(temp.phase == TouchPhase.Canceled)
			{
				// A cancelled touch ends its line without checking the gesture.
				linerDrawers [temp.fingerId].EndDraw ();
				points.Remove (temp.fingerId);
				linerDrawers.Remove (temp.fingerId);
			}
		}
	}
}
