/*
 * Keeps its direct children inactive except while an object tagged Player is inside its trigger.
 * It hides them again whenever it is enabled.
 */
using UnityEngine;

public class ColliderAndTriggerHolder : MonoBehaviour
{
    private void OnEnable()
    {
        SetChildrenActive(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SetChildrenActive(true);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            SetChildrenActive(false);
        }
    }

    void SetChildrenActive(bool value)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }
    }
}
