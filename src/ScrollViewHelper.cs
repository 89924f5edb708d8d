/*
 * Pages a horizontal scroll view by itemsPerScroll items per call and fades top and bottom border
 * images as the content scrolls vertically. Start takes the item count from the content, or from
 * its first child when contentIsChild is set, and hooks UpdateBorders to scroll changes.
 * ScrollLeft and ScrollRight move a target clamped to 0–1, and a restarted coroutine eases the
 * position toward it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewHelper : MonoBehaviour
{
	public ScrollRect scrollRect = null;

	public Image topBorder = null;

	public Image bottomBorder = null;

	public Vector2 scrollViewStartPos = new Vector2(0f, 1f);

	public int itemsPerScroll = 3;

	public int totalItems = 0;

	public bool contentIsChild = true;

	private float scrollTarget = 0f;

	private Coroutine moveScrollCoroutine = null;

	private Color transparentColor;

    private void Start()
	{
		transparentColor = Color.white;
		transparentColor.a = 0f;
		if (scrollRect == null)
        {
			scrollRect = GetComponent<ScrollRect>();
		}
		scrollRect.normalizedPosition = scrollViewStartPos;
		scrollRect.onValueChanged.AddListener(UpdateBorders);
		if (contentIsChild)
        {
			totalItems = scrollRect.content.GetChild(0).childCount;
		}
		else
        {
			totalItems = scrollRect.content.childCount;
		}
		scrollTarget = scrollRect.horizontalNormalizedPosition;
	}

	private void UpdateBorders(Vector2 position)
	{
		Vector2 pixelPosition = Vector2.Scale(scrollRect.content.sizeDelta, position);
		Vector2 cellSize = scrollRect.content.GetComponentInChildren<GridLayoutGroup>().cellSize;
		if (topBorder)
		{
			// t is measured in cell heights from the top. At normalized y 1, t is 1 and the border
			// is clear; one cell lower, t is 0 and the border is fully white. Color.Lerp clamps t.
			float t = (pixelPosition.y - scrollRect.content.sizeDelta.y + cellSize.y) / cellSize.y;
			topBorder.color = Color.Lerp(Color.white, transparentColor, t);
		}
		if (bottomBorder)
        {
			// The bottom border mirrors this: it is clear at the bottom and fully white one cell
			// above it.
			bottomBorder.color = Color.Lerp(transparentColor, Color.white, pixelPosition.y / cellSize.y);
		}
	}

	public void ScrollRight()
	{
		// Example: 3 per scroll over 12 items moves the target by 0.25.
		scrollTarget += (float)itemsPerScroll / (float)totalItems;
		if (scrollTarget > 1f)
        {
			scrollTarget = 1f;
		}
		MoveScroll();
	}

	public void ScrollLeft()
	{
		scrollTarget -= (float)itemsPerScroll / (float)totalItems;
		if (scrollTarget < 0f)
        {
			scrollTarget = 0f;
		}
		MoveScroll();
	}

	private void MoveScroll()
	{
		if (moveScrollCoroutine != null)
        {
			StopCoroutine(moveScrollCoroutine);
		}
		moveScrollCoroutine = StartCoroutine(MoveScrollCoroutine());
	}

	private IEnumerator MoveScrollCoroutine()
	{
		float distance = float.PositiveInfinity;
		while (scrollRect.horizontalNormalizedPosition != scrollTarget && distance > 0.01f)
        {
			scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, scrollTarget, 0.5f);
			distance = Mathf.Abs(scrollTarget - scrollRect.horizontalNormalizedPosition);
            yield return 0;
        }
	}
}
