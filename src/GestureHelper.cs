/*
 * Reads and writes named gestures as JSON that maps each name to an array of [x, y] pairs, using
 * MiniJSON. It also classifies a stroke of screen points as a straight line. loadGesture reads the
 * Data/Gestures resource and returns an empty dictionary if the resource is absent. saveGesture
 * writes the same shape under the project's Resources folder.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class of Gesture Helper.
/// </summary>
/// <description>
/// Only called by Core.
/// </description>
public class GestureHelper {

	public static Dictionary<string, List<Vector2> > loadGesture()
	{
		Dictionary<string, List<Vector2> > gestures = new Dictionary<string, List<Vector2> >();

		TextAsset textAsset = Resources.Load ("Data/Gestures") as TextAsset;
		if (!textAsset)
		{
			Debug.Log ("No gesture data file!");

		} else 
		{
			Dictionary<string, System.Object> data = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize (textAsset.text);
			foreach (string j in data.Keys) 
			{
				List<Vector2> list = new List<Vector2>();
				// Each point is stored as [x, y].
				foreach (List<System.Object> p in (List<System.Object>)data[j])
					list.Add(new Vector2(System.Convert.ToSingle(p[0]), System.Convert.ToSingle(p[1])));
				gestures.Add(j, list);
			}
		}
		return gestures;
	}

	public static void saveGesture(Dictionary<string, List<Vector2> > gestures)
	{
		string path = Application.dataPath + "/Resources/Data/Gestures.json";

		Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
		foreach (KeyValuePair<string, List<Vector2> > i in gestures)
		{
			List<System.Object> list = new List<System.Object>();
			foreach (Vector2 p in i.Value)
				list.Add(new List<System.Object> { p.x, p.y });
			data.Add(i.Key, list);
		}

		System.IO.FileInfo t = new System.IO.FileInfo(path);  
		System.IO.StreamWriter sw  = t.CreateText();  
		sw.Write(MiniJSON.Json.Serialize(data));
		sw.Close();  
		sw.Dispose();
	}

	public static int IsStraightLine(IEnumerable< Vector2> points)
	{
		System.Collections.Generic.IEnumerator<Vector2> it =   points.GetEnumerator();

		// Needs at least two points. The first segment's angle is the reference that every later
		// segment is compared with.
		it.MoveNext ();
		Vector2 last = it.Current;

		it.MoveNext ();
		float lastAngle = GetAngle(last, it.Current);
		last = it.Current;

		float angle = 0;
		while (it.MoveNext ())
		{
			angle = GetAngle (last, it.Current);

			// Any segment that turns more than 90 degrees from the first segment rejects the
			// stroke.
			if (Mathf.Abs (lastAngle - angle) > 90)
			{
				return -1;
			}
			last = it.Current;
		}

		it.Reset ();
		it.MoveNext ();
		// The direction is taken from the first point to the last. For example, (0,0) to (1,10)
		// gives Atan(10), about 84 degrees, which lies in 45..135, so the result is 2. A mostly
		// horizontal stroke gives 1.
		angle = GetAngle(it.Current, last);
		if(angle < -45 && angle > -135 || angle > 45 && angle < 135)
		{
			return 2;
		}

		return 1;
	}

	public static float GetAngle(Vector2 start, Vector2 end)
	{
		// When end is not to the right of start, 180 is subtracted, so results fall roughly
		// between -270 and 90.
		float angle = Mathf.Rad2Deg*Mathf.Atan((start.y - end.y)/(start.x - end.x));
		return start.x>=end.x ? angle-180 : angle;
	}
}
