/*
 * Completes a delivery when the player touches the nest while carrying a chick; otherwise the
 * touch does nothing.
 */
using UnityEngine;

public class Nest : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Objectives objectives = other.GetComponent<Objectives>();
            if (objectives.playerHasChick() == true)
            {
                objectives.onChickDeliver();
            }
        }
    }
}
