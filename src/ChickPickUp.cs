/*
 * When the player touches this chick empty-handed, it plays a sound, removes the chick's parent
 * object and tells Objectives that the player now carries one.
 */
using UnityEngine;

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
            Objectives objectives = other.GetComponent<Objectives>();
            // A player who already carries a chick passes through, and this chick stays.
            if(objectives.playerHasChick() == false)
            {
                Instantiate(audioPrefab, transform.position, Quaternion.identity);

                Destroy(transform.parent.gameObject);
                objectives.onChickPickUp();
            }
        }
    }
}
