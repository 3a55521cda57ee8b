/*
 * When the player enters this trigger, the chunk's parent runs DeleteFirst with this chunk.
 */
using UnityEngine;

public class onScreen : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            transform.parent.parent.gameObject.SendMessage("DeleteFirst", transform.parent.gameObject);
        }
    }
}
