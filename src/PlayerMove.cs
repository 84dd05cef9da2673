/*
 * Drives the player's Rigidbody2D from the keyboard on each physics step. It sets horizontal speed
 * from the arrow or A/D keys, with Shift to run, and jumps while onGround, which CheckOnGround
 * sets. It also adjusts vertical speed for short jumps, faster falls and gliding. Health calls
 * getHit, whose coroutine pushes the player back and pauses keyboard control for 0.3 seconds. The
 * child named Chick flips with the main sprite and starts hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float walkSpeed = 1f;
    public float runSpeed = 1.25f;
    public float jumpSpeed = 1f;
    public float glideSpeed = 0.5f;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    [SerializeField]
    private LayerMask platformLayerMask;
    public bool onGround;
    public bool isHurt;

    public float force = 0.5f;
    public bool facingRight;

    public GameObject audioPrefab;

    private SpriteRenderer sprite;
    private SpriteRenderer chickSprite;
    private Renderer chickRenderer;
    private Animator anim;

    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        isHurt = false;
        rb = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
        // GetComponentsInChildren includes this object itself; if several children are named
        // Chick, the last one found is kept.
        foreach (Transform child in this.transform.GetComponentsInChildren<Transform>())
        {
            if (child.gameObject.name == "Chick")
            {
                chickSprite = child.gameObject.GetComponent<SpriteRenderer>();
                chickRenderer = child.gameObject.GetComponent<Renderer>();
            }
        }
        sprite.flipX = true;
        chickSprite.flipX = true;
        chickRenderer.enabled = false;
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        // While hurt, the velocity is left alone so the knockback force can play out.
        if (isHurt == false)
        {
            // Speed resets to 0 on each step, so with no key held the player stops at once instead
            // of sliding.
            float speed = 0f;
            float ySpeed = rb.velocity.y;
            anim.SetBool("isWalking", false);

            if (Input.GetKey("d") || Input.GetKey("right"))
            {
                facingRight = true;
                if (Input.GetKey("left shift") || Input.GetKey("right shift"))
                {
                    speed = runSpeed;
                    if(onGround == true)
                    {
                        anim.SetBool("isWalking", true);
                    }
                }
                else
                {
                    speed = walkSpeed;
                    if (onGround == true)
                    {
                        anim.SetBool("isWalking", true);
                    }
                }
                sprite.flipX = true;
                chickSprite.flipX = true;
            }

            // This check runs after the right-hand one, so holding both directions moves the
            // player left.
            if (Input.GetKey("a") || Input.GetKey("left"))
            {
                facingRight = false;
                if (Input.GetKey("left shift") || Input.GetKey("right shift"))
                {
                    speed = -runSpeed;
                    if (onGround == true)
                    {
                        anim.SetBool("isWalking", true);
                    }
                }
                else
                {
                    speed = -walkSpeed;
                    if (onGround == true)
                    {
                        anim.SetBool("isWalking", true);
                    }
                }
                sprite.flipX = false;
                chickSprite.flipX = false;
            }

            // Relies on onGround from CheckOnGround, so holding space sets the jump speed again on
            // every step while the trigger still overlaps ground.
            if (Input.GetKey("space") && onGround == true)
            {
                Instantiate(audioPrefab, transform.position, Quaternion.identity);
                anim.SetTrigger("jumpTrigger");
                ySpeed = jumpSpeed;
            }

            //Variable jump heights
            if (ySpeed > 0 && !Input.GetKey("space"))
            {
                // Replaces the rising speed instead of adding to it. With gravity -9.81,
                // lowJumpMultiplier 2 and a 0.02 s step, releasing space mid-rise sets ySpeed to
                // -0.196, which ends the climb.
                ySpeed = Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
            }

            //Variable falling
            if (onGround == false && ySpeed < 0)
            {
                // Both branches add downward speed on top of the body's own gravity. With the
                // defaults, gliding adds gravity × 0.5 × dt and a normal fall adds gravity × 1.5 ×
                // dt, so holding space falls more slowly.
                if (Input.GetKey("space"))
                {
                    anim.SetTrigger("jumpTrigger");
                    ySpeed += Physics2D.gravity.y * glideSpeed * Time.deltaTime;
                }
                else
                {
                    ySpeed += Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
                }
            }
            // Overwrites the velocity outright on each step, so forces applied elsewhere last only
            // until the next step in which the player is not hurt.
            rb.velocity = new Vector2(speed, ySpeed);
        }

    }
    
    public IEnumerator Hit()
    {
        isHurt = true;
        // Clearing the velocity first makes the knockback the same whatever the player was doing.
        rb.velocity = Vector2.zero;
        // Pushes the player up and away from the facing direction.
        if(facingRight == true)
        {
            rb.AddForce(new Vector2(-force, force));
        }
        else
        {
            rb.AddForce(new Vector2(force, force));
        }
        yield return new WaitForSeconds(0.3f);
        isHurt = false;
    }

    public void getHit()
    {
        StartCoroutine("Hit");
    }

    private bool isGrounded()
    {
        float extraHeight = 0f;
        
        RaycastHit2D raycastHit = Physics2D.BoxCast(sprite.bounds.center - new Vector3(0, 0.1f), new Vector2(sprite.bounds.size.x - 0.11f, sprite.bounds.size.x - 0.13f), 0f, Vector2.down, extraHeight, platformLayerMask);

        return raycastHit.collider != null;
    }
}
