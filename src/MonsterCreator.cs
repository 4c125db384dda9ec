/*
 * Spawns monsters on timers and routes gestures to them. Ten countdown slots in nextArrial run
 * down every frame. When any slot expires, GenerateMonster builds a monster from the MonsterA,
 * MonsterB… prefabs, hangs ten balloons from the Balloon1, Balloon2… prefabs on it, and tracks it
 * in mMonsters; the expired slots are then re-armed. SendMagic passes a gesture id to every
 * tracked monster.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterCreator : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to start; a later instance only logs an error and does not replace
	/// it.
	/// </summary>
	public static MonsterCreator Current = null;
	
	const int MAX_MONSTER = 10;
	const float MONSTER_SPEED = 0.25f;

	Vector2 outerPosition;
	List<GameObject> mMonsters;
	List<GameObject> mMonsterPrefabs;
	List<GameObject> mBalloonPrefabs;

    /// <summary>
    /// Holds the ids given to the most recent balloons, so the next monster avoids them where it
    /// can.
    /// </summary>
    Queue<int> mRecentGestureID;

	int lastRandIndex;
	float [] nextArrial;

	void Start () 
    {
        if (Current == null)
        {
            Current = this;
        }
        else
        {
            Debug.LogError("MonsterCreator already had instance!");
        }

		GameObject outer = GameObject.Find("Outer");
		outerPosition = Camera.main.WorldToScreenPoint(outer.transform.position);

        this.mMonsters = new List<GameObject>();

		int index = 0;
        this.mMonsterPrefabs = new List<GameObject>();
        while (true)
        {
            // Balloon prefabs are numbered from 1, so gesture id n maps to mBalloonPrefabs[n − 1].
            GameObject go = Resources.Load<GameObject>("Prefabs/Monster" + (char)('A' + index));
            if (go == null)
                break;

            this.mMonsterPrefabs.Add(go);
            index++;
        }

        index = 1;
        this.mBalloonPrefabs = new List<GameObject>();
        while (true)
        {
            GameObject go = Resources.Load<GameObject>("Prefabs/Balloon" + index);
            if (go == null)
                break;

            this.mBalloonPrefabs.Add(go);
            index++;
        }

        this.mRecentGestureID = new Queue<int>();

        nextArrial = new float[MAX_MONSTER];

		RefreshNextArrival();

		lastRandIndex = -1;
	}
	
	void Update () 
	{
		// if has create, calc the next arrial time
		if (Countdown())
		{
			GenerateMonster();
			RefreshNextArrival();		// refresh next arrial when monster generation
		}
	}

	/// <summary>
	/// Every slot is decremented each frame, not only the first expired one; the result is true if
	/// any slot went negative.
	/// </summary>
	bool Countdown()
	{
		bool expired = false;

		for (int i = MAX_MONSTER - 1; i >= 0; i--)
		{
			nextArrial[i] -= Time.deltaTime;

			if (nextArrial[i] < 0)
				expired = true;
		}

		return expired;
	}

	void GenerateMonster()
	{
        // Monster Characters
		int monsterIndex = 1;
        // determine the monster to create
        for (int i = MAX_MONSTER - 1; i >= 0; i--)
        {
            // The prefab index is the highest expired slot, so slot i needs a prefab at index i.
            if (nextArrial[i] < 0)
            {
                monsterIndex = i;
                break;
            }
        }
        GameObject monster = GameObject.Instantiate(this.mMonsterPrefabs[monsterIndex]);

		// Monster Letter
		int wantIndex = -1;
		// Picks 0 to 9, retrying until the pick differs from the previous monster's.
		while (lastRandIndex == wantIndex || wantIndex == -1)
		{
			wantIndex = Random.Range(0, 10);
		}
		lastRandIndex = wantIndex;

		// Monster Position
        float screenWidth = Screen.width * 10; // Set 10 times to make monster more easy generate
		Vector3 wantPostion = Camera.main.ScreenToWorldPoint(new Vector2(screenWidth, outerPosition.y));
		wantPostion.z = 0;

		monster.transform.position = wantPostion;

        Monster ms = monster.GetComponent<Monster>();
        ms.Speed = MONSTER_SPEED;

        // gesture ids
        List<int> ids = new List<int>(System.Linq.Enumerable.Range(1, this.mBalloonPrefabs.Count));

        // remove recent gestures
        this.RemoveRecentGesture(ref ids);

        // Ids are drawn without replacement; when the pool runs out, it refills with every id,
        // recent ones included. Example with 4 balloon prefabs and ids 2 and 3 recent: the first
        // two balloons get 1 and 4 in random order, then the pool refills to 1 to 4.
        for (int i = 0; i < MAX_MONSTER; i++)
        {
            if (ids == null ||
                ids.Count <= 0)
            {
                ids = new List<int>(System.Linq.Enumerable.Range(1, this.mBalloonPrefabs.Count));
            }

            int random = Random.Range(0, ids.Count);
            GameObject balloon = GameObject.Instantiate(this.mBalloonPrefabs[ids[random] - 1]);
            balloon.transform.parent = monster.transform;

            balloon.GetComponent<Balloon>().GestureId = ids[random];
            SaveRecentGesture(ids[random]);
            ids.RemoveAt(random);
        }

        ms.ReOrder(false);

        mMonsters.Add(monster);
    }

    void SaveRecentGesture(int id)
    {
        this.mRecentGestureID.Enqueue(id);

        // Keeps the last MAX_MONSTER − 2 = 8 ids.
        while (this.mRecentGestureID.Count > (MAX_MONSTER - 2))
        {
            this.mRecentGestureID.Dequeue();
        }
    }

    bool IsRecentGesture(int id)
    {
        return this.mRecentGestureID.Contains(id);
    }

    void RemoveRecentGesture(ref List<int> result)
    {
        int index = -1;

        foreach (int id in this.mRecentGestureID)
        {
            index = result.IndexOf(id);

            if (index != -1)
                result.RemoveAt(index);
        }
    }

	void RefreshNextArrival()
	{
		bool mark = false;

		for (int i = MAX_MONSTER - 1; i >= 0; i--)
		{
			// Scans from the top slot down. The first slot found at or below zero, and every slot
			// below it, gets a fresh 10 to 19 seconds, while higher slots keep running. At Start
			// all slots are 0, so all ten are set.
			if (nextArrial[i] <= 0)
				mark = true;

			if (mark)
				nextArrial[i] = Random.Range(10, 20);
		}
	}

	public void SendMagic(int gestureID)
	{
		// DestroyByGesture only marks monsters dead; removal happens later through DestroyMonster,
		// so this list is not changed while it is being iterated.
		foreach (GameObject monster in mMonsters)
		{
			Monster ms = monster.GetComponent<Monster>();
			ms.DestroyByGesture(gestureID);
		}
	}

    public void DestroyMonster(GameObject monster)
    {
        int index = mMonsters.IndexOf(monster);

        if (index != -1)
        {
            Destroy(this.mMonsters[index]);
            this.mMonsters.RemoveAt(index);
        }
        else
        {
            Debug.Log("Destroy fail");
        }
    }
}
