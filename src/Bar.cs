/*
 * Builds a segmented UI bar by cloning a template tile `total` times, then shows a current value
 * (`Fill`) and a cap (`MaxValue`) across those segments. `Initialize` must run before `Fill` or
 * `MaxValue` is set, because both use the arrays it creates. `Awake` calls it, and the
 * `initialized` flag makes later calls do nothing. In `LayoutGroup` mode each segment's child
 * image is shown per filled slot; in `Tiled` mode the `onTiles` image is stretched to a share of
 * its starting width.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
	public Type type;
	public Image startBarTile;
	public Image onTiles;

	public Sprite availableSprite;
	public Sprite unavailableSprite;

	public int total = 10;

	[SerializeField]
	private int fill;
	[SerializeField]
	private int maxValue;

	private Image[] backgrounds;
	private Image[] childsBgs;
	private Vector2 originSize;
	private Rect originRect;

	private bool initialized;

	public int Fill
	{
		get { return fill; }
		set
		{
			fill = value;
			if (childsBgs.Length > 0)
			{
				switch (type)
				{
					case Type.LayoutGroup:
						for (int i = 0; i < childsBgs.Length; i++)
						{
							childsBgs[i].gameObject.SetActive(fill > i);
						}
						break;
					case Type.Tiled:
						Vector2 size = originSize;
						// With `total` 10 and `fill` 4, an original width of 200 becomes 200 * 4 /
						// 10 = 80.
						size.x = (originSize.x * fill) / total;
						onTiles.rectTransform.sizeDelta = size;
						break;
				}
			}
		}
	}

	public int MaxValue
	{
		get { return maxValue; }
		set
		{
			maxValue = value;
			if (unavailableSprite != null)
			{
				for (int i = 0; i < maxValue; i++)
				{
					if (backgrounds[i] == null)
					{
						Debug.LogError(gameObject.name + " bar has no background");
					}
					backgrounds[i].sprite = availableSprite;
				}

				for (int i = maxValue; i < this.backgrounds.Length; i++)
				{
					backgrounds[i].sprite = unavailableSprite;
				}
			}
		}
	}

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		if (!initialized)
		{
			if (type == Type.Tiled)
			{
				this.originSize = onTiles.rectTransform.sizeDelta;
			}

			backgrounds = new Image[total];
			backgrounds[0] = startBarTile;

			for (int i = 1; i < total; i++)
			{
				this.backgrounds[i] = Instantiate(backgrounds[0], backgrounds[0].transform.parent);
			}

			childsBgs = new Image[total];
			for (int i = 0; i < this.childsBgs.Length; i++)
			{
				// Each tile needs a child `Image` at index 0; that child is what `LayoutGroup`
				// mode shows or hides.
				this.childsBgs[i] = backgrounds[i].transform.GetChild(0).GetComponent<Image>();
			}

			Fill = 0;
			MaxValue = childsBgs.Length;

			initialized = true;
		}
	}

	public enum Type
	{
		LayoutGroup,
		Tiled
	}
}
