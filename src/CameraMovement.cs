/*
 * Moves the camera toward the player's position plus an offset on the chosen axes, easing part of
 * the gap each frame.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject player;
    public Vector3 offset;
    public bool followX;
    public bool followY;
    public bool followZ;
    public float smoothDump = 0.125f;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player");
    }

    private void LateUpdate()
    {
        // An axis that is not followed uses the offset alone as a fixed world coordinate.
        var x = followX ? offset.x + player.transform.position.x : offset.x;
        var y = followY ? offset.y + player.transform.position.y : offset.y;
        var z = followZ ? offset.z + player.transform.position.z : offset.z;

        Vector3 newPosition = new Vector3(x, y, z);
        // A factor of 0.125 covers an eighth of the remaining distance per frame, so the catch-up
        // speed depends on frame rate.
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, newPosition, smoothDump);

        transform.position = smoothedPosition;
    }
}
