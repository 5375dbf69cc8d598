/*
 * After InfiniteScroll sets up its items, this subscribes to its item updates and makes the parent
 * ScrollRect unrestricted so it can scroll without bounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{
    public void OnPostSetupItems()
    {
        GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);
        GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
    }

    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        var item = obj.GetComponentInChildren<Item>();
        // The Item under the updated object picks its banner from this index.
        item.UpdateItem(itemCount);
    }
}
