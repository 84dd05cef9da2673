/*
 * Moves a flying enemy along its facing each frame and turns it whenever a forward raycast from
 * wallDetection hits something; it has no ledge check.
 */
using UnityEngine;

public class FlyingEnemyMovement : MonoBehaviour
{
    public float speed;
    public float distance;

    private bool movingRight = true;

    public Transform wallDetection;

    private void Update()
    {
        transform.Translate(Vector2.right * speed * Time.deltaTime);
        RaycastHit2D wallInfo = Physics2D.Raycast(wallDetection.position, transform.right, distance);

        // The probe casts the way the enemy faces.
        if (wallInfo == true)
        {
            if (movingRight == true)
            {
                // A y rotation of -180 points transform.right to the left, which reverses the
                // direction of Translate.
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
