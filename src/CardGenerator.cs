/*
 * Builds playing-card objects from a template prefab and paints them from a short card code. The
 * code's last character names the suit and the characters before it name the rank. GenerateCards
 * clones the template at a given transform's pose and hands the clone to SetCards, which can also
 * repaint an existing card in place. SetCards relies on the template's SpriteRenderers coming back
 * in a fixed order: index 0 is toggled by card type, index 1 gets the suit sprite and index 2 the
 * coloured rank sprite.
 */
using UnityEngine;

public class CardGenerator : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; GetInstance falls back to a scene search while it is still null.
	/// </summary>
	static CardGenerator Instance;

	public Sprite[] _Sprites;
	public GameObject CardTemplate;
	
	int SpriteLayerOrder;
	
	/// <summary>
	/// Index 0 colours diamonds and hearts, index 1 clubs and spades.
	/// </summary>
	Color[] _Color = new Color[]{new Color(255, 0, 0), new Color(0, 0, 0)};
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Searches with FindObjectOfType when read before any Awake has run, then caches the result.
	/// </summary>
	public static CardGenerator GetInstance
	{
		get
		{
			if(Instance == null)
			{
				Instance = (CardGenerator)FindObjectOfType(typeof(CardGenerator));
			}
			return Instance;
		}
	}
	
	public GameObject GenerateCards(string _Card, CardType _CardType, Transform _CardTransform)
	{
		Vector3 pos = _CardTransform.position;
		Quaternion quat = _CardTransform.rotation;
		Vector3 scale = _CardTransform.localScale;
		GameObject _obj = (GameObject)Instantiate(CardTemplate, pos, quat);
		// The root position is reapplied afterwards and the scale is copied from the source
		// transform, so the new card takes its placeholder's scale rather than the template's.
		SetCards(_Card, _CardType, _obj.transform );
		_obj.transform.position = pos;
		_obj.transform.localScale = scale;
		return _obj;
	}
	
	public void SetCards(string _Card, CardType _CardType, Transform _CardTransform)
	{
		// An empty code only enables renderer 1 and returns, leaving sprites, active state and
		// rotation untouched.
		if(_Card.Equals(string.Empty))
		{	
			SpriteRenderer[] _SpriteRenderer;
			_SpriteRenderer = _CardTransform.GetComponentsInChildren<SpriteRenderer>();
			_SpriteRenderer[1].GetComponent<SpriteRenderer>().enabled = true;
			return;
		}
		
		if(!_CardTransform.gameObject.activeSelf)
		{
			_CardTransform.gameObject.SetActive(true);
		}
			
		Quaternion _Quaternion = _CardTransform.rotation;
		Color _color = Color.black;
		SpriteRenderer[] _SpriteRendererList;
		_SpriteRendererList = _CardTransform.GetComponentsInChildren<SpriteRenderer>();
		
		
		// The last character picks suit and colour, in either case. For example, "10h" gives the
		// heart sprite and _Color[0]. An unknown suit letter leaves renderer 1 as it was and the
		// rank colour black. Each named sprite must exist in _Sprites, because a failed FindIndex
		// yields -1 and the array access then throws.
		switch(_Card.Substring(_Card.Length - 1, 1))
		{
			case "c":
			case "C":
				_color =  _Color[1];
				_SpriteRendererList[1].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "CLUB.png")];
				break;
			case "d":
			case "D":
				_color =  _Color[0];
				_SpriteRendererList[1].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "DIAMOND.png")];
				break;
			case "s":
			case "S":
				_color =  _Color[1];
				_SpriteRendererList[1].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "SPADE.png")];
				break;
			case "h":
			case "H":
				_color =  _Color[0];
				_SpriteRendererList[1].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "HEART.png")];
				break;
		}
		
		// Everything before the suit letter is the rank, so "10h" gives "10"; "T" maps to the same
		// sprite. An unmatched rank leaves renderer 2 unchanged.
		switch(_Card.Substring(0, _Card.Length-1))
		{
			case "A":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "A.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "K":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "K.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "Q":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "Q.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "J":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "J.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "10":
			case "T":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "10.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "9":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "9.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "8":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "8.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "7":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "7.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "6":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "6.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "5":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "5.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "4":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "4.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "3":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "3.png")];
				_SpriteRendererList[2].color = _color;
				break;
			case "2":
				_SpriteRendererList[2].sprite = _Sprites[System.Array.FindIndex(_Sprites, item => item.name == "2.png")];
				_SpriteRendererList[2].color = _color;
				break;
		}
		
		// Renderer 0 is shown for Backface cards and hidden for Drawn ones.
		if(_CardType == CardType.Drawn)
		{
			_SpriteRendererList[0].GetComponent<SpriteRenderer>().enabled = false;
		}
		else
		{
			_SpriteRendererList[0].GetComponent<SpriteRenderer>().enabled = true;
		}
		
		// All three renderers take the card's rotation as read before any changes.
		_SpriteRendererList[0].transform.rotation = _Quaternion;
		_SpriteRendererList[1].transform.rotation = _Quaternion;
		_SpriteRendererList[2].transform.rotation = _Quaternion;
	}
	
	
	
	public enum CardType
	{
		Backface,
		Drawn
	}
}
