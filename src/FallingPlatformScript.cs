/*
 * Flattens a platform when the player lands on it. After timeToFall seconds it turns off the box
 * collider and lets the platform drop under gravity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingPlatformScript : MonoBehaviour
{
    public bool willFall;

    public float timeToFall = 1f;

    private void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Player" && willFall)
        {
            StartCoroutine("FALL");
        }
    }

    public IEnumerator FALL()
    {

        // Sets an absolute scale, replacing whatever scale the platform had.
        transform.localScale = new Vector3(1.25f, 0.125f, 1.25f);

        yield return new WaitForSeconds(timeToFall);
        gameObject.GetComponent<BoxCollider>().enabled = false;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.GetComponent<Rigidbody>().useGravity = true;

    }
}
