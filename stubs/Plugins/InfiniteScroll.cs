// Stands in for the InfiniteScroll plug-in (an endless, recycling scroll list): it sits on the
// content of a ScrollRect and lays out instantiateItemCount copies of its item, one itemScale apart
// along its direction. As the content moves, the copies that fall behind are carried over to the
// other end and onUpdateItem is called with their new index (which may be negative), so a few
// objects show an endless list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InfiniteScroll : MonoBehaviour
{
	public enum Direction { Vertical, Horizontal }

	[Serializable]
	public class OnItemChangeEvent : UnityEvent<int, GameObject> { }

	public RectTransform itemPrototype;
	public int instantiateItemCount = 9;
	public Direction direction;
	public float itemScale;
	public OnItemChangeEvent onUpdateItem = new OnItemChangeEvent();

	readonly List<RectTransform> items = new List<RectTransform>();
	int firstItemNo;

	void Start()
	{
		itemPrototype.gameObject.SetActive(false);
		for (int i = 0; i < instantiateItemCount; i++)
		{
			var item = Instantiate(itemPrototype, transform, false);
			item.gameObject.SetActive(true);
			items.Add(item);
		}

		// IInfiniteScrollSetup is the game's own interface, which this assembly cannot name, so
		// its implementers on this object are found by the interface's name.
		foreach (var setup in GetComponents<MonoBehaviour>())
			setup.GetType().GetInterface("IInfiniteScrollSetup")?.GetMethod("OnPostSetupItems").Invoke(setup, null);

		for (int i = 0; i < items.Count; i++)
			Place(items[i], i);
	}

	void Update()
	{
		// The item at the view's start, less one kept just behind it.
		var position = ((RectTransform)transform).anchoredPosition;
		int first = Mathf.FloorToInt((direction == Direction.Vertical ? position.y : -position.x) / itemScale) - 1;
		while (firstItemNo < first)
		{
			var item = items[0];
			items.RemoveAt(0);
			items.Add(item);
			Place(item, firstItemNo + items.Count);
			firstItemNo++;
		}
		while (firstItemNo > first)
		{
			var item = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			items.Insert(0, item);
			firstItemNo--;
			Place(item, firstItemNo);
		}
	}

	void Place(RectTransform item, int itemNo)
	{
		item.anchoredPosition = direction == Direction.Vertical ? new Vector2(0, -itemScale * itemNo) : new Vector2(itemScale * itemNo, 0);
		onUpdateItem.Invoke(itemNo, item.gameObject);
	}
}
