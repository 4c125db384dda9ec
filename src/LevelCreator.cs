/*
 * Builds an endless ground from the tile prefabs map_tile_0, map_tile_1 and so on. Ground comes in
 * sets: a start tile carrying one box collider that spans the whole set, then middle tiles, then a
 * side tile followed by a random gap covered by a trigger collider. mRightEndX is the shared
 * cursor: AddTile places each tile there and advances it, and Update calls AddTile once per frame
 * while the cursor is left of the camera's right edge plus a margin.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelCreator : MonoBehaviour 
{
	//=============================
	private const float TileGap = 0.01f;
	private const float TileScale = 3.5f;
	private const float PercentOfSideTileWidth = 1.0f;
    public const string LandColliderName = "LandCollider";
	//=============================

	private Transform mTileLayer;
    private Transform mCollionLayer;
    List<GameObject> landTiles = new List<GameObject>();
    private GameObject mLastTile;
	/// <summary>
	/// Tiles left in the current set, counting the one about to be made; GenerateNextTile
	/// decrements it, and AddTile makes the side tile when it reaches 1.
	/// </summary>
	private int mWillingTileNum;
	private int mMonsterTileCount;
	private float mDefaultTileHeight;
	private float mTileHeight;
	private float mRightEndX;
    private float mBlankWidth;

	private float mLeftBound;
	private float mRightBound;

    void Start()
    {
        int index = 0;
        for (;;)
        {
            // Loading stops at the first missing index, and indices 0, 1 and 2 are read directly
            // later.
            GameObject tileRes = Resources.Load<GameObject>("map_tile_" + index);
            if (tileRes == null)
                break;

            landTiles.Add(tileRes);
            index++;
        }

        this.mTileLayer = GameObject.Find("TileLayer").transform;
        this.mCollionLayer = GameObject.Find("CollisionLayer").transform;
        this.mWillingTileNum = 30;
        this.mMonsterTileCount = this.mWillingTileNum + Random.Range(5, 10);
        this.mLastTile = null;

        // This child marks the first tile's position. It is read before GenerateNextTile parents a
        // new tile under the same layer, and it is destroyed afterwards.
        GameObject go = mTileLayer.GetChild(0).gameObject;

        GenerateNextTile(0, go.transform.position);

        Destroy(go);

        this.mRightEndX = mLastTile.transform.position.x +
            mLastTile.GetComponent<Renderer>().bounds.size.x - TileGap;
        this.mDefaultTileHeight = mTileHeight = mLastTile.transform.position.y;

        mBlankWidth = landTiles[0].GetComponent<Renderer>().bounds.size.x;

        // The count is read after the start tile took mWillingTileNum from 30 to 29, so the loop
        // runs 29 times: 28 middle tiles as the counter falls to 2, then the side tile at 1,
        // making 30 tiles in all.
        for (int tile_num = this.mWillingTileNum; tile_num > 0; tile_num--)
            AddTile();
    }

    void OnDestroy()
    {
        Character.current = null;
    }

	void Update()
	{
		mLeftBound = Camera.main.ViewportToWorldPoint(Vector3.zero).x - 
				mBlankWidth * TileScale * 1.5f;
		mRightBound = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x + 
				mBlankWidth * TileScale * 2.0f;
	
		if (mTileLayer.childCount > 0)
		{
			Transform child = mTileLayer.GetChild(0);
			
			if (child != null)
			{				
				if (child.position.x < mLeftBound)
				{
				}
			}
		}
        
        if (mCollionLayer.childCount > 0)
        {
            Transform child = mCollionLayer.GetChild(0);
            BoxCollider2D box = child.GetComponent<BoxCollider2D>();

            if (child != null)
            {
                if (child.position.x + box.size.x * TileScale < this.mLeftBound)
                {
                }
            }
        }
		
		// Add new tile
		if (this.mRightEndX < this.mRightBound)
			AddTile();
	}
	
	void AddTile()
	{
        // Determine if it produce a third tile or blank
        int flag = 0;
        // 0 is the start tile after a set ended and mLastTile was cleared, 1 is the side tile
        // closing the set, and 2 is a middle tile.
        if (this.mLastTile == null)
            flag = 0;
        else if (this.mWillingTileNum <= 1)
			flag = 1;
		else
            flag = 2;

        // Generate tile
        Vector2 position = new Vector2(this.mRightEndX, this.mTileHeight);
        GenerateNextTile(flag, position);
		UpdateMonsterTileCount(position);

        // Update next position
        this.mRightEndX = mLastTile.transform.position.x +
            mLastTile.GetComponent<Renderer>().bounds.size.x - TileGap;

        // Generate blank
        if (flag == 1)
        {
            // The gap is 6 to 8 blank widths. The trigger is placed before the cursor moves
            // because it is centred from the current mRightEndX.
            float blankWidth = this.mBlankWidth * Random.Range(6f, 8f);
            GenerateBlankCollider(blankWidth);
            this.mRightEndX += blankWidth;
            
            RenewNextTileSet();
		}
	}
	
	/// <summary>
	/// Generates the next tile and assigns transform settings.
	/// </summary>
	/// <param name='type'>
	/// Type of tile,
	/// 	0 means start set,
	/// 	1 means side,
	/// 	2 means middle.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	void GenerateNextTile(int type, Vector2 position)
	{
        if (type < 0 ||type >= landTiles.Count)
			return;

		mLastTile = Instantiate(landTiles[type]);

        mLastTile.transform.localScale = new Vector3(TileScale, TileScale, TileScale);
		mLastTile.transform.position = position;
        mLastTile.transform.parent = this.mTileLayer;

        // Generate collider only in the first tile, since the others were set in Editor.
        if (type == 0)
        {
            // Uses the set's planned count before the decrement at the end. For the first set of
            // 30, the width is w0 + w1 + 28 × w2 − 0.3, where wN is the renderer width of prefab
            // N.
            Vector2 size = new Vector2();
            // Start set size.x = (left tile size + right tile size) +
            //                    (middle tile size * middle tile numbers).
            size.x = (landTiles[0].GetComponent<Renderer>().bounds.size.x + landTiles[1].GetComponent<Renderer>().bounds.size.x) * PercentOfSideTileWidth;
            size.x += (this.mWillingTileNum - 2) * landTiles[2].GetComponent<Renderer>().bounds.size.x;
            // Substract marges
            size.x -= TileGap * this.mWillingTileNum;

            // Start set size.y = (tile bound size).
            size.y = this.mLastTile.GetComponent<Renderer>().bounds.size.y / TileScale * 0.7f;

            Vector2 offset = new Vector2();
            // An offset of half the width makes the box start at the tile's position and run right
            // over the whole set; the side-tile term is zero while PercentOfSideTileWidth is 1.
            offset.x = size.x * 0.5f;
            offset.x += (landTiles[0].GetComponent<Renderer>().bounds.size.x + landTiles[1].GetComponent<Renderer>().bounds.size.x) * 0.5f * (PercentOfSideTileWidth - 1);
            offset.y = this.mLastTile.GetComponent<Renderer>().bounds.size.y / TileScale * 0.5f;

            // Start set
            GenerateBoxCollider(this.mLastTile.transform.position, size, offset, false);
        }

        mWillingTileNum--;
	}
	
	void UpdateMonsterTileCount(Vector2 position)
	{
        if ((mMonsterTileCount -= 1) <= 0 && this.mLastTile != null)
        {
            position.y += mLastTile.GetComponent<Renderer>().bounds.size.y;
            mMonsterTileCount = Random.Range(5, 10);
        }
	}

    void GenerateBlankCollider(float blankWidth)
    {
        // Centred midway across the gap. With the 3.5 scale, the local size becomes blankWidth
        // wide and 70 tall in world units.
        Vector2 position = new Vector2(mRightEndX + blankWidth * 0.5f, -10f);
        Vector2 size = new Vector2(blankWidth / TileScale, 20);

        GenerateBoxCollider(position, size, Vector2.zero, true);
    }

    void GenerateBoxCollider(Vector2 position, Vector2 size, Vector2 center, bool isTrigger)
    {
        GameObject box = new GameObject(LandColliderName);
        BoxCollider2D boxCollider = box.AddComponent<BoxCollider2D>();
        box.transform.parent = mCollionLayer;
        box.transform.position = position;
        box.transform.localScale = new Vector3(TileScale, TileScale, TileScale);
        boxCollider.size = size;
        boxCollider.offset = center;
        boxCollider.isTrigger = isTrigger;
        boxCollider.enabled = true;
    }

	void RenewNextTileSet()
	{
		// The int Random.Range excludes its upper bound, so a set has 8 to 17 tiles; the height
		// ranges from half a tile below the default to just under two tiles above it.
		mWillingTileNum = Random.Range(8, 18);
        mTileHeight = mDefaultTileHeight + landTiles[0].GetComponent<Renderer>().bounds.size.y * Random.Range(-0.5f, 2f);
        mLastTile = null;
	}
    
	void RenewNextMonster()
	{
		mMonsterTileCount = Random.Range(5, 10);
	}
}
