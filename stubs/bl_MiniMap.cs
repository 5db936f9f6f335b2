// Stand-in for the bl_MiniMap minimap asset: it holds the target it follows and whether an item is hidden.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject Target;

    public void ChangeTarget(GameObject target)
    {
        Target = target;
    }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool hidden;

    public void HideItem()
    {
        hidden = true;
    }
}
