/*
 * Tracks the player's hit points, draws them as heart images and handles contact with enemies.
 * Each enemy collision costs one point, triggers PlayerMove's knockback and starts a coroutine
 * that ignores collisions between layers 8 and 9 and halves the sprite's alpha for
 * InvulnerabilityTime seconds. Reaching zero loads the GameOver scene instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public int numOfHearts;
    public int health = 3;

    public Image[] hearts;
    public Sprite fullHeart;
    public Sprite emptyHeart;

    private Renderer rend;
    private Color c;
    private bool isInvulnerable;
    public float InvulnerabilityTime = 3f;

    public GameObject audioPrefab;
    private bool death;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any inspector value, so each scene start begins at 3.
        health = 3;
        rend = GetComponent<Renderer>();
        c = rend.material.color;

    }

    // Update is called once per frame
    void Update()
    {
        // With numOfHearts 3, health 2 and five images, images 0 and 1 show full, image 2 shows
        // empty but visible, and images 3 and 4 are hidden.
        for(int i = 0; i < hearts.Length; i++)
        {
            // Health is capped at numOfHearts before the images are set.
            if(health > numOfHearts)
            {
                health = numOfHearts;
            }

            if(i < health)
            {
                hearts[i].sprite = fullHeart;
            }
            else
            {
                hearts[i].sprite = emptyHeart;
            }

            if(i < numOfHearts)
            {
                hearts[i].enabled = true;
            }
            else
            {
                hearts[i].enabled = false;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("Enemy") && isInvulnerable == false)
        {
            health -= 1;
            // On the last point the knockback, sound and invulnerability are skipped, because the
            // scene is being replaced.
            if (health == 0)
            {
                death = true;
                SceneManager.LoadScene("GameOver");
            }
            if (death == false)
            {
                GetComponent<PlayerMove>().getHit();
                Instantiate(audioPrefab, transform.position, Quaternion.identity);
                StartCoroutine("Invulnerability");
            }
        }
    }

    IEnumerator Invulnerability()
    {
        isInvulnerable = true;
        // While this holds, colliders on layers 8 and 9 pass through each other, and
        // isInvulnerable also makes OnCollisionEnter2D ignore enemy hits.
        Physics2D.IgnoreLayerCollision(8, 9, true);
        c.a = 0.5f;
        rend.material.color = c;
        yield return new WaitForSeconds(InvulnerabilityTime);
        Physics2D.IgnoreLayerCollision(8, 9, false);
        c.a = 1;
        rend.material.color = c;
        isInvulnerable = false;
    }

    // A scene load ends the coroutine early, so the layers collide again here.
    private void OnDestroy()
    {
        Physics2D.IgnoreLayerCollision(8, 9, false);
    }
}
