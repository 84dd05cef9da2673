/*
 * Counts the overlapping Ground-tagged colliders and keeps the parent's PlayerMove.onGround true
 * until the last of them is left.
 */
using UnityEngine;

public class CheckOnGround : MonoBehaviour
{
    // How many Ground colliders the trigger overlaps.
    private int grounds;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            grounds++;
            transform.parent.gameObject.GetComponent<PlayerMove>().onGround = true;
            Debug.Log("En el suelo");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            grounds--;
            // Entering A and B and then leaving A leaves grounds at 1, so onGround stays true.
            transform.parent.gameObject.GetComponent<PlayerMove>().onGround = grounds > 0;
            Debug.Log("En el aire");
        }
    }
}
