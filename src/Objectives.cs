/*
 * Holds the player's chick state: whether one is carried, shown by toggling the renderer of a
 * child named Chick, and how many have been delivered. ChickPickUp and Nest call the pickup and
 * deliver methods, ScoreOutput reads the count, and reaching goal loads the Win scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Objectives : MonoBehaviour
{
    public int goal = 10;
    private bool hasChick;
    private Renderer chickRenderer;
    public int chicksDelivered;

    void Start()
    {
        hasChick = false;

        
        foreach(Transform child in this.transform.GetComponentsInChildren<Transform>())
        {
            if(child.gameObject.name == "Chick")
            {
                chickRenderer = child.gameObject.GetComponent<Renderer>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(chicksDelivered == goal)
        {
            SceneManager.LoadScene("Win");
        }
    }

    public bool playerHasChick()
    {
        return hasChick;
    }
    public void onChickPickUp()
    {
        // These guards make a second pickup, or a delivery while empty-handed, do nothing, so the
        // count rises only once for each carried chick.
        if(hasChick == false)
        {
            hasChick = true;
            chickRenderer.enabled = true;
        }
        
    }
    public void onChickDeliver()
    {
        if (hasChick == true)
        {
            hasChick = false;
            chickRenderer.enabled = false;
            chicksDelivered++;
        }
        
    }

}
