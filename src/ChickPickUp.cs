using UnityEngine;

/// <summary>
/// Sits on a child of the chick object; a pickup destroys the whole parent.
/// </summary>
public class ChickPickUp : MonoBehaviour
{
    public GameObject audioPrefab;

    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Objectives script = other.GetComponent<Objectives>();
            // A player already carrying a chick passes through without taking a second one.
            if(script.playerHasChick() == false)
            {
                Instantiate(audioPrefab, transform.position, Quaternion.identity);

                Destroy(transform.parent.gameObject);
                script.onChickPickUp();
            }
        }
    }
}
