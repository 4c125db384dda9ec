using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Serialization;

/// <summary>
/// Class of   Atlas   Text Label.
/// Generate texts base on lots of sprites, encapsulate as a text label.
/// The method is simpler than six-slices
/// </summary>
[ExecuteInEditMode]
public class AtlasLabel : MonoBehaviour
{
	/// <summary>
	/// Char item prefab's name.
	/// </summary>
	private const string CharItemName = "char";
	/// <summary>
	/// Char sprite.
	/// </summary>
	[SerializeField]
	private UnityEngine.Sprite _sprite;
	/// <summary>
	/// Char width display on the scene.
	/// </summary>
	[SerializeField]
	private int _fontWidth;
	/// <summary>
	/// Char height display on the scene.
	/// </summary>
	[SerializeField]
	private int _fontHeight;
	/// <summary>
	/// Font pivot of the text,normalize coordinate,[0,1]x[0,1]
	/// </summary>
	[SerializeField]
	private Vector2 _fontPivot = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Text chars on atlas.
	/// </summary>
	[SerializeField]
	private string _charMap = "0123456789";
	/// <summary>
	/// Text content.
	/// </summary>
	[SerializeField]
	private string _text = string.Empty;

	[SerializeField]
	private Color _fontColor = Color.white;

	private Sprite[] mCharsMap = null;
	//local buffer of sprites to accelerate display

	private bool mDirty = true;

	#region public field fence
	public UnityEngine.Sprite Sprite
	{
		get
		{
			return _sprite;
		}
		set
		{
			if (_sprite != value)
			{
				mDirty = true;
				cleanCharMap();
				_sprite = value;
			}
		}
	}

	public int FontWidth
	{
		get
		{
			return _fontWidth;
		}
		set
		{
			if (_fontWidth != value)
			{
				mDirty = true;
				cleanCharMap();
				_fontWidth = value;
			}
		}
	}

	public int FontHeight
	{
		get
		{
			return _fontHeight;
		}
		set
		{
			if (_fontHeight != value)
			{
				mDirty = true;
				cleanCharMap();
				_fontHeight = value;
			}
		}
	}


	public Vector2 FontPivot
	{
		get
		{
			return _fontPivot;
		}
		set
		{
			if (_fontPivot != value)
			{
				mDirty = true;
				_fontPivot = value;
			}
		}
	}


	public string CharMap
	{
		get
		{
			return _charMap;
		}
		set
		{
			if (_charMap != value)
			{
				mDirty = true;
				cleanCharMap();
				_charMap = value;
			}
		}
	}


	public string Text
	{
		get
		{
			return _text;
		}
		set
		{
			if (_text != value)
			{
				mDirty = true;
				_text = value;
			}
		}
	}


	public Color FontColor
	{
		get
		{
			return _fontColor;
		}
		set
		{
			if (_fontColor != value)
			{
				mDirty = true;
				_fontColor = value;
			}
		}
	}

	#endregion

	#region Unity event functions
	void Start()
	{
		{
			if (_sprite == null)
			{
				Debug.LogError("Sprite must not be null.");
			}

			if (_fontWidth <= 0 || _fontHeight <= 0)
			{
				Debug.LogError("Char size must be larger then 1.");
			}

			if (_charMap.Length <= 0)
			{
				Debug.LogError("Char map's length must be larger then 0.");
			}

			updateLabel();
		}
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update()
	{
		if (mDirty)
		{
			clearCharItems();
			updateLabel();
		}
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		clearCharItems();
		cleanCharMap();
	}
	#endregion

	#region Called functions
	/// <summary>
	/// Loads the char map.
	/// </summary>
	private void loadCharMap()
	{
		cleanCharMap();

		mCharsMap = new Sprite[_charMap.Length];

		Rect tempRect = new Rect(0, 0, _fontWidth, _fontHeight);
		int offsetX = 0;
		int offsetY = _fontHeight;

		for (int i = 0; i < _charMap.Length; i++)
		{
			tempRect.Set(_sprite.rect.xMin + offsetX, _sprite.rect.yMax - offsetY, tempRect.width, tempRect.height);

			mCharsMap[i] = Sprite.Create(_sprite.texture, tempRect, new Vector2(0.5f, 0.5f),_sprite.pixelsPerUnit);
			mCharsMap[i].name = _sprite.name + '_' + (i);
			mCharsMap[i].hideFlags = HideFlags.HideAndDontSave;

			offsetX += _fontWidth;
			if ((offsetX + _fontWidth) > _sprite.rect.width)
			{
				offsetX = 0;
				offsetY += _fontHeight;
			}
		}
	}


	/// <summary>
	/// Cleans the char map.
	/// </summary>
	private void cleanCharMap()
	{
		if (mCharsMap != null)
		{
			for (int i = 0; i < mCharsMap.Length; i++)
			{
				if (mCharsMap[i] != null)
				{
					DestroyImmediate(mCharsMap[i]);
					mCharsMap[i] = null;
				}
			}
			mCharsMap = null;
		}
	}

	/// <summary>
	/// Updates the label.
	/// <note>
	/// if you need remove spare char items, call ClearCharItems firstly.
	/// </note>
	/// </summary>
	private void updateLabel()
	{
		if (mCharsMap == null)
		{
			loadCharMap();
		}

		Vector2 offset = Vector2.zero;
		int index = 0;
		{
			for (int j = 0; j < _text.Length; j++)
			{
				offset.x = j * _fontWidth - _fontPivot.x * _fontWidth * (_text.Length - 1);
				offset.y = 0;

				createACharItem(_charMap.IndexOf(_text[j]), index, offset);
				index++;
			}
		}

		mDirty = false;
	}

	public void ForceUpdate()
	{
		clearCharItems();
		if (_sprite == null)
		{
			return;
		}
		cleanCharMap();
		updateLabel();
	}

	/// <summary>
	/// Creates a char item.
	/// </summary>
	/// <returns>The char item.</returns>
	/// <param name="charIndex">Char index.</param>
	/// <param name="textIndex">Text index.</param>
	/// <param name="position">Position.</param>
	/// <param name="color">Color.</param>
	private GameObject createACharItem(int charIndex, int textIndex, Vector2 position, Color? color = null)
	{
		GameObject go = null;

		if (charIndex < 0 || charIndex >= mCharsMap.Length)
		{
			return go;
		}

		if (transform.childCount <= textIndex)
		{
			System.Type[] container =
			{
				typeof(RectTransform),
				typeof(CanvasRenderer),
				typeof(Image)
			};
			go = new GameObject(CharItemName, container);
			go.layer = gameObject.layer;

			go.transform.SetParent(transform);
		}
		else
		{
			go = transform.GetChild(textIndex).gameObject;
		}

		go.transform.localScale = Vector3.one;

		Image imageComp = go.GetComponent<Image>();
		imageComp.enabled = true;
		imageComp.sprite = mCharsMap[charIndex];
		imageComp.color = color ?? _fontColor;
		imageComp.SetNativeSize();

		RectTransform transComp = go.GetComponent<RectTransform>();
		transComp.anchoredPosition = position;
		transComp.pivot = _fontPivot;

		return go;
	}

	/// <summary>
	/// Clears the char items.
	/// </summary>
	public void clearCharItems()
	{
		List<GameObject> cache = new List<GameObject>();

		Image imageComp = null;
		foreach (Transform it in transform)
		{

			cache.Add(it.gameObject);
			imageComp = it.gameObject.GetComponent<Image>();
			if (imageComp != null)
			{
				imageComp.sprite = null;
				imageComp.enabled = false;
			}
		}

		foreach (GameObject it in cache)
		{
			DestroyImmediate(it);
		}
	}

	#endregion

}
