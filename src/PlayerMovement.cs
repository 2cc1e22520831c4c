using System.Collections;
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    public float moveTime = 0.25f;

    /// <summary>
    /// One hop moves 2 world units along x or z.
    /// </summary>
    const float movementUnits = 2f;

    GameState state;    //state

    //position
    Vector3 originalPosition;
    Vector3 currentPosition;
    Vector3 currentDestination;

    //grounded/destination reached
    bool hasLanded = true;
    bool isGrounded = true;

    //platform tilesticking
    GameObject currentPlatform;

    //move Lerp Time
    float currentTime;

    /// <summary>
    /// Play is the first value, so the state field starts as Play.
    /// </summary>
    public enum GameState
    {
        Play,
        Death
    }

    public void Start()
    {
        currentDestination = transform.position;        //start
        originalPosition = transform.position;          //start
    }

    public void GetInput(InputManager.Direction inputDirection)
    {
        // Forcing currentTime past 1 lets Move finish any unfinished hop at its end point before
        // the next hop starts.
        currentTime = 1;        //had to make this previous movement start instantialy
        Move();

        currentTime = 0f;       //set 0 for new move

        Vector3 movementDirection;  //new movement direction

        switch (inputDirection)
        {
            case InputManager.Direction.Forward:                    //mondern switch
                transform.rotation = Quaternion.Euler(0, 0, 0);     //axis system rotation
                movementDirection = new Vector3(0, 0, movementUnits);
                break;

            case InputManager.Direction.Right:
                transform.rotation = Quaternion.Euler(0, 90, 0);
                movementDirection = new Vector3(movementUnits, 0, 0);
                break;

            case InputManager.Direction.Left:
                transform.rotation = Quaternion.Euler(0, -90, 0);
                movementDirection = new Vector3(-(movementUnits), 0, 0);
                break;

            default:
                // An unknown direction gives a zero offset, so the player lands in place and snaps
                // to the platform.
                movementDirection = Vector3.zero;
                break;
        }

        originalPosition = transform.position;     //set where character has been standing before
        // currentDestination holds an offset from originalPosition, not a world position.
        currentDestination = movementDirection;     //set where character is moving
        hasLanded = false;  //set false after done land
    }



    private void Update()
    {
        // take a screenshot when you hit this button
        if (Input.GetKey(KeyCode.A))
        {
            // GetKey fires on every frame while the key is held. Names use only the current
            // second, so files repeat every minute.
            ScreenCapture.CaptureScreenshot("screen" + System.DateTime.Now.Second.ToString() + ".png", 2);
        }

        //this will be in every FSM state

        //if in state play move the player
        if (state == GameState.Play)
        {
            // After DeathFunction sets Death, Move is no longer driven from here.
            Move();
        }

    }

    
    
    //check if platform has something attached to it,,, then it snaps attatches to it /moves by leading colums 
    public void CheckForMovingPlatform()
    {
        if (currentPlatform != null)
        {
            CustomRotationAndMovement platformScript = currentPlatform.GetComponent<CustomRotationAndMovement>();

            if (platformScript != null)
            {
                transform.position = platformScript.GetCurrentMovementVector();
            }

        }
    }

    public void Move()
    {
        // Horizontal velocity is cleared while vertical velocity is kept, so gravity still acts.
        GetComponent<Rigidbody>().velocity = new Vector3(0, GetComponent<Rigidbody>().velocity.y, 0);       //since falling from height feature had gameObjects to fall... this had to be added

        //check whether player is on ground since annimation and player snapping move will not work well together on air (at the moment...) when the ground script is disabled
        if (!hasLanded && isGrounded)
        {
            // currentTime runs from 0 to 1 over moveTime seconds. For example, 0.25 s at 60 fps is
            // about 15 frames.
            currentTime += Time.deltaTime / moveTime;       

            MoveInDirection(originalPosition, currentDestination, currentTime);

            //check if destination reached
            hasLanded = CheckIfDestined(originalPosition, currentDestination, currentTime);

            //if destination reached, snap to platform
            if (hasLanded)
            {
                SnapToPlatform(currentPlatform);
            }
        }
        else
        {
            // Standing between hops: ride along with a moving platform.
            CheckForMovingPlatform();
        }
    }       //more static function literaly similar to lerp



    public bool CheckIfDestined(Vector3 _originalPosition, Vector3 _currentDestination, float _currentTime)
    {
        bool result = false;
        // A hop lands only once t exceeds 1, and the position is then set exactly to the end
        // point.
        if (_currentTime > 1)
        {
            transform.position = _originalPosition + _currentDestination;
            result = true;
        }
        return result;
    }

    public void SnapToPlatform(GameObject _platform)
    {
        if (_platform != null)
        {
            // Height is forced to 0, while x and z come from the platform's centre.
            transform.position = new Vector3(_platform.transform.position.x, 0, _platform.transform.position.z);
        }
        else
        {
            Debug.Log("Couldn't snap player to platform, because platform is nullso it means player is no longer on platform");

            // Landing with no platform means death. Clearing isGrounded stops further hop steps.
            StartCoroutine("DeathFunction");
            isGrounded = false;
        }
    }

    public void MoveInDirection(Vector3 _originalPosition, Vector3 _currentDestination, float _currentTime)
    {
        Vector3 movement = Vector3.Lerp(originalPosition, originalPosition + currentDestination, currentTime);
        transform.position = movement;
    }


    #region Death Function
    //death function to player
    public IEnumerator DeathFunction()
    {
        // Setting Death stops Update from moving the player.
        state = GameState.Death;

        //set player to not be detected by collision
        GetComponent<BoxCollider>().enabled = false;

        //free rigid body constraints of player(to allow gravity and fall)
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        //add physics and make player fall of platform
        GetComponent<Rigidbody>().AddExplosionForce(10, transform.position - (new Vector3(1, 0.5f, +1)), 10, 15, ForceMode.Impulse);

        //rotate player
        GetComponent<Rigidbody>().AddTorque(new Vector3(100, 100, 100));

        // disable movement (on both player and camera)
        GetComponent<PlayerMovement>().enabled = false;
        Camera.main.GetComponent<CameraMovement>().enabled = false;

        InputManager.instance.canGetInput = false;

        //end game
        yield return new WaitForSeconds(1f);


        //stop rigid body fall (player is standing physicaly still on where player fell) (set boolean toggles from custom inspectors)
        GetComponent<Rigidbody>().useGravity = false;
        // After a one-second fall the body is frozen in place before the game ends.
        GetComponent<Rigidbody>().isKinematic = true;


        //make player invisible
        gameObject.GetComponent<Renderer>().enabled = false;


        // here we have added reset function in GameManager Instance to restart the game
        GameManager.instance.EndGame();

    }
    #endregion

    #region Collision Script
    void OnCollisionEnter(Collision other)
    {
        if (other.transform.tag == "Platform" && other.transform.gameObject != currentPlatform)
        {
            // Only the most recently entered platform is tracked.
            currentPlatform = other.transform.gameObject;
        }
    }

    void OnCollisionExit(Collision other)
    {
        // Leaving some other platform does not clear the current one.
        if (other.transform.tag == "Platform" && other.transform.gameObject == currentPlatform)
        {
            currentPlatform = null;
        }
    }

    #endregion

    #region Trigger Script
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Crystal")                                           //if hit crystal, destroy it and call game manager instance  function add score       
        {
            Destroy(other.gameObject);
            GameManager.instance.AddScore();
        }

        if (other.transform.tag == "Enemy")
        {
            StartCoroutine("DeathFunction");
        }
    }

    #endregion
}
