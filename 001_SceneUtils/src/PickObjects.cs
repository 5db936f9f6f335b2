using UnityEngine;

/// <summary>
/// Objects held in the right hand; dropping releases each one that has a Rigidbody.
/// </summary>
public class PickObjects : MonoBehaviour
{
    public GameObject RightHand;

    public void ObjectsDropped()
    {
        // Backwards, since detaching removes the child from the hand.
        for (int i = RightHand.transform.childCount - 1; i >= 0; i--)
        {
            Transform item = RightHand.transform.GetChild(i);
            if (item.GetComponent<Rigidbody>() != null)
            {
                item.parent = null;
                item.GetComponent<Rigidbody>().useGravity = true;
            }
        }
    }
}
