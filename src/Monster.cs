/*
 * Moves a monster downward at Speed every frame and manages its Balloon children, each of which
 * carries a gesture id. DestroyByGesture pops every balloon that matches a gesture and spawns an
 * explosion effect for each. Once no balloons remain, the monster is marked dead, and Update asks
 * MonsterCreator.Current to remove it after it falls below the object named Platform.
 */
using UnityEngine;
using System.Collections;

public class Monster : MonoBehaviour 
{
	bool		IsDie;
    GameObject platfrom;

	public float Speed
	{
		get;
		set;
	}

	void Start () 
	{
        this.IsDie = false;
        this.platfrom = GameObject.Find("Platform");
	}
	
	void Update () 
	{
		Vector2 pos = this.transform.position;

		pos -= Vector2.up * (this.IsDie ? Speed : Speed) * Time.deltaTime;

		this.transform.position = pos;

		if (this.transform.position.y < this.platfrom.transform.position.y &&
            this.IsDie)
        {
            MonsterCreator.Current.DestroyMonster(gameObject);
        }
	}

	public void DestroyByGesture(int gestureId)
	{
		Balloon[] ballons = GetComponentsInChildren<Balloon>();
		int		  count = ballons.Length;

		foreach (Balloon balloon in ballons)
		{
			if (balloon.GestureId == gestureId)
			{
                GameObject explode = Instantiate(
                    Resources.Load<GameObject>("Prefabs/BalloonExplode"));
                explode.transform.position = balloon.gameObject.transform.position;
                // DestroyImmediate removes the balloon at once, so the GetComponentsInChildren
                // call in ReOrder no longer finds it.
                DestroyImmediate(balloon.gameObject);
				count--;
			}
		}

		if (count <= 0)
            this.IsDie = true;
		else
			ReOrder(true);
	}

	public void ReOrder(bool anim = false)
	{
		Balloon[] 		balloons = GetComponentsInChildren<Balloon>();
		Vector2[]		positions = new Vector2[balloons.Length];

		if (balloons.Length <= 0)
			return ;

		// An arc over the monster, two units away.
		for (int i = 0; i < balloons.Length; i++)
			positions[i] = new Vector2(Mathf.Cos(Mathf.PI * (i + 1) / (balloons.Length + 1)), Mathf.Sin(Mathf.PI * (i + 1) / (balloons.Length + 1))) * 2f;

		// The angles split the half circle into count + 1 equal steps. With 3 balloons they are
		// 45°, 90° and 135°, giving local positions of about (1.41, 1.41), (0, 2) and (−1.41,
		// 1.41).
		for (int i = 0; i < balloons.Length; i++)
		{
			if (anim)
			{
				Hashtable hashtable = new Hashtable();
				hashtable.Add("x", positions[i].x);
				hashtable.Add("y", positions[i].y);
				hashtable.Add("isLocal", true);
				hashtable.Add("time", Vector2.Distance(balloons[i].transform.position, positions[i]) / 10.0f);
			}
			else
			{
				balloons[i].transform.localPosition = positions[i];
			}
		}
	}
}
