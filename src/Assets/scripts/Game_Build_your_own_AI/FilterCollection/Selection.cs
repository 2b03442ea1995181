using filter;

using UnityEngine;
using UnityEngine.UI.Extensions.ReorderableList;

/// <summary>
/// Shows clueText only while this list object has no children, checking every FixedUpdate and on
/// each list update. It also starts the init coroutine of tiles cloned into the list.
/// </summary>
public class Selection : MonoBehaviour
{
    public GameObject clueText = default!;
    
    private void FixedUpdate()
    {
        clue();
    }
    public void updateFilterList(ReorderableListEventStruct item)
    {
    
        clue();
    }

    public void clue()
    {
        if (this.gameObject.transform.childCount != 0){
            this.clueText.SetActive(false);
            return;
        }

        if (!this.clueText.activeSelf)
        {
            this.clueText.SetActive(true);
        }
    }

    public void addedFilter(ReorderableListEventStruct item)
    {
        if (item.IsAClone)
        {

            // Runs on this MonoBehaviour because init must be driven as a coroutine for its
            // one-frame yield to take effect. Tiles that are moved rather than cloned already have
            // their own filter copy.
            StartCoroutine(item.DroppedObject.GetComponent<CollectionItem>().init());
        }
     
    }
}
