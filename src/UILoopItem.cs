/*
 * Base for items of a looping list: stores the item's index, object and an untyped data value,
 * with virtual hooks for subclasses; selection does nothing here.
 */
using UnityEngine;

public class UILoopItem : MonoBehaviour
{
    [System.NonSerialized]
    public int itemIndex;
    [System.NonSerialized]
    public GameObject itemObject;
    private object data;
    
    public void UpdateItem(int index, GameObject item)
    {
        itemIndex = index;
        itemObject = item;
    }

    public virtual void Data(object data)
    {
        this.data = data;
    }

    public virtual object GetData()
    {
        return data;
    } 

    public virtual void SetSelected(bool selected)
    {

    }
}
