/*
 * Fills a single-axis ScrollRect with itemCount ScrollListItem children and snaps the nearest one
 * to snapCenter. Start reuses the existing children and clones the rest from the template, then
 * jumps to selectIndex. Each frame, Update adds at most one missing item, scales every item by its
 * distance from snapCenter, and makes only the closest one interactable. Unless BeginDrag has been
 * called without a matching EndDrag, it also eases the content toward that closest item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollList : MonoBehaviour
{
	public GameObject itemPrefab;
	public RectTransform snapCenter;

	public int itemCount = 1;
	public float snapSpeed = 10;
	public float minScale = 0.75f;
	public float maxScale = 1.0f;

	public int selectIndex = 0;

    protected RectTransform content;
    protected LayoutGroup layoutGroup;
	protected RectTransform item;
	protected ScrollRect scrollRect;

	protected bool reversed;
	protected bool dragging = false;

	// Use this for initialization
	void Start () 
	{
        this.content = this.GetComponent<RectTransform>();
        this.layoutGroup = this.GetComponent<LayoutGroup>();

        if (this.itemPrefab != null)
        {
            this.item = this.itemPrefab.GetComponent<RectTransform>();
        }       
        else
        {
			// With no itemPrefab, the first existing child becomes the template, so the object
			// needs at least one child.
			this.item = this.content.GetChild(0).GetComponent<RectTransform>();
        }
		this.scrollRect = GetComponentInParent<ScrollRect>();
		
		int childCount = this.transform.childCount;
		if(this.scrollRect.horizontal && this.scrollRect.vertical)
		{
			Debug.LogError("ScrollList cannot support to scroll both horizontal and vertical");
		}
		else if(this.scrollRect.horizontal)
		{
			for (int i = 0; i < this.itemCount; i++)
			{
				// Existing children are reused in order and only indices past childCount are
				// cloned; SetParent with false keeps the clone's local values.
				ScrollListItem item = i < childCount ? this.transform.GetChild(i).GetComponent<ScrollListItem>() : GameObject.Instantiate(this.item.gameObject).GetComponent<ScrollListItem>();
				if (i >= childCount)
				{
					item.transform.SetParent(transform, false);
				}

				item.Init(i);
			}
		}
		else if(this.scrollRect.vertical)
		{
			for (int i = 0; i < this.itemCount; i++)
			{
				ScrollListItem item = i < childCount ? this.transform.GetChild(i).GetComponent<ScrollListItem>() : GameObject.Instantiate(this.item.gameObject).GetComponent<ScrollListItem>();
				if (i >= childCount)
				{
					item.transform.SetParent(transform, false);
				}

				item.Init(i);
			}
		}

		// A speed of 0 jumps straight to selectIndex without easing.
		this.ScrollTo(this.selectIndex, 0);
    }

    // Update is called once per frame
    void Update () 
	{
		// This adds at most one missing item per frame until childCount reaches itemCount.
		this.Fill();

		if(this.snapCenter != null)
		{
			float minDist = float.MaxValue;
			float dist = minDist;

			int minIndex = -1;
			RectTransform minItem = null;

			for (int i = 0; i < this.transform.childCount; i++) 
			{
				RectTransform item = this.transform.GetChild(i).GetComponent<RectTransform>();

				CanvasGroup group = item.GetComponent<CanvasGroup>();
				// Every item is locked here; only the nearest one is unlocked below.
				group.interactable = false;

				float scale = 1;
				if (this.scrollRect.horizontal)
				{
					dist = Mathf.Abs(this.snapCenter.position.x - item.position.x);

					float totalDist = this.snapCenter.sizeDelta.x * this.snapCenter.lossyScale.x;
					// Scale falls linearly from maxScale at distance 0 to minScale at snapCenter's
					// world width, and it never drops below minScale. With 0.75–1 and a width of
					// 200, a distance of 100 gives 0.875, and a distance of 300 gives 0.75.
					scale = Mathf.Max(this.minScale, this.maxScale - (this.maxScale - this.minScale) * dist / totalDist);
				}
				else if(this.scrollRect.vertical)
				{
					dist = Mathf.Abs(this.snapCenter.position.y - item.position.y);

					float totalDist = this.snapCenter.sizeDelta.y * this.snapCenter.lossyScale.y;
					scale = Mathf.Max(this.minScale, this.maxScale - (this.maxScale - this.minScale) * dist / totalDist);
				}
				item.localScale = new Vector3(scale, scale, 1);

				// The strict comparison keeps the earlier child when two distances tie.
				if (dist < minDist) 
				{
					minDist = dist;
					minIndex = i;
					minItem = item;
				}
			}

			if(minItem != null)
			{
				var closestGroup = minItem.GetComponent<CanvasGroup>();
				closestGroup.interactable = true;

				if (!this.dragging)
				{
					// Lerping by deltaTime*snapSpeed closes about 16% of the gap per frame at 10
					// and 60 fps, so snapping eases out.
					this.ScrollTo(minIndex, snapSpeed);
				}
			}
		}
	}

	private bool Fill()
	{
		if (this.transform.childCount < this.itemCount)
		{
			var item = GameObject.Instantiate(this.item.gameObject).GetComponent<ScrollListItem>();
			item.transform.SetParent(this.transform, false);

			int index = this.transform.childCount - 1;
			if (this.scrollRect.horizontal)
			{				
				item.Init(index);				
			}
			else if (this.scrollRect.vertical)
			{				
				item.Init(index);
			}

			return true;
		}
		return false;
	}

	public void ScrollTo(int index, float scrollSpeed = 0)
	{
		if(index >= 0 && index < this.transform.childCount)
		{
			RectTransform item = this.transform.GetChild(index).GetComponent<RectTransform>();
			this.ScrollTo(item, scrollSpeed);
		}
	}

	public void ScrollTo(RectTransform item, float scrollSpeed = 0)
	{
		if (item != null)
		{
			if (this.scrollRect.horizontal)
			{
				// Example: padding 10, item x 260 and width 100 give a content x of 10-260+50 =
				// -200.
				float posX = this.layoutGroup.padding.left - item.anchoredPosition.x + item.sizeDelta.x * 0.5f;
				if (scrollSpeed > 0)
				{
					this.content.anchoredPosition = Vector2.Lerp(this.content.anchoredPosition, this.content.anchoredPosition.NewX(posX), Time.deltaTime * scrollSpeed);
				}
				else
				{
					this.content.anchoredPosition = this.content.anchoredPosition.NewX(posX);
				}
			}
			else if (this.scrollRect.vertical)
			{
				// This mirrors the horizontal case with signs flipped, using the bottom padding
				// and half the item height.
				float posY = -this.layoutGroup.padding.bottom - item.anchoredPosition.y - item.sizeDelta.y * 0.5f;
				if (scrollSpeed > 0)
				{
					this.content.anchoredPosition = Vector2.Lerp(this.content.anchoredPosition, this.content.anchoredPosition.NewY(posY), Time.deltaTime * scrollSpeed);
				}
				else
				{
					this.content.anchoredPosition = this.content.anchoredPosition.NewY(posY);
				}
			}
		}
	}	
	/// <summary>
	/// While dragging is set, Update still rescales the items but stops pulling the content toward
	/// the nearest one.
	/// </summary>
	public void BeginDrag()
	{
		this.dragging = true;
	}
	public void EndDrag()
	{
		this.dragging = false;
	}
}
