using UnityEngine;

/// <summary>
/// Delivery point: a player carrying a chick drops it here.
/// </summary>
public class Nest : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Objectives script = other.GetComponent<Objectives>();
            if (script.playerHasChick() == true)
            {
                script.onChickDeliver();
            }
        }
    }
}
