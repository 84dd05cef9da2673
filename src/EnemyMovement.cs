/*
 * Walks a ground enemy along its facing each frame and turns it at ledges or walls, which two
 * raycasts of length distance find.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float speed;
    public float distance;

    private bool movingRight = true;

    public Transform groundDetection;
    public Transform wallDetection;

    private void Update()
    {
        transform.Translate(Vector2.right * speed * Time.deltaTime);
        RaycastHit2D groundInfo = Physics2D.Raycast(groundDetection.position, Vector2.down, distance);
        // transform.right is the way the enemy faces, so the wall probe looks ahead either way.
        RaycastHit2D wallInfo = Physics2D.Raycast(wallDetection.position, transform.right, distance);

        
        // No ground below groundDetection means a ledge, and a hit ahead means a wall. Either one
        // sets the y rotation to flip the enemy, which reverses transform.right for both the
        // movement and the wall probe.
        if (groundInfo == false || wallInfo == true)
        {
            if (movingRight == true)
            {
                transform.eulerAngles = new Vector3(0, -180, 0);
                movingRight = false;
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
                movingRight = true;
            }
        }
    }
}
