/*
 * Turns Lean Touch taps and swipes into a Direction kept in a shared field and passes it to the
 * player's PlayerMovement. This happens only while canGetInput is set, which the menu button does.
 * Taps choose by screen third and swipes by their larger axis.
 */
using UnityEngine;
using Lean.Touch;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    private Direction direction;
    public bool canGetInput = false;
    PlayerMovement player;

    public enum Direction
    {
        Forward,
        Dash,
        Right,
        Left,
        None
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        // Input stays blocked from the start until the menu button enables it.
        canGetInput = false;

        player = GameObject.FindWithTag("Player").GetComponent<PlayerMovement>();
    }

    protected virtual void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    protected virtual void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    void NewInput()
    {
        if (canGetInput)
        {
            // Looks the player up again if the stored reference was destroyed, for example after
            // the scene reloads.
            if (player == null)
            {
                player = GameObject.FindWithTag("Player").GetComponent<PlayerMovement>();
            }

            player.GetInput(direction);
        }
    }

    void OnFingerTap(LeanFinger finger)
    {
        if (!finger.IsOverGui)
        {
            float ScreenWidth = Screen.width;

            // On a screen 1080 pixels wide, x below about 356 is Left, below about 713 is Forward,
            // and anything else is Right.
            if (finger.LastScreenPosition.x < ScreenWidth * 0.33f)
            {
                direction = Direction.Left;
            }
            else if (finger.LastScreenPosition.x < ScreenWidth * 0.66f)
            {
                direction = Direction.Forward;
            }
            else
            {
                direction = Direction.Right;
            }

            NewInput();
        }
    }

    void OnFingerSwipe(LeanFinger finger)
    {
        if (!finger.IsOverGui)
        {
            if (finger.Swipe)
            {
                if (Mathf.Abs(finger.SwipeScaledDelta.x) > Mathf.Abs(finger.SwipeScaledDelta.y))
                {
                    direction = finger.SwipeScaledDelta.x > 0 ? Direction.Right : Direction.Left;
                }
                else
                {
                    // A downward swipe gives None.
                    direction = finger.SwipeScaledDelta.y > 0 ? Direction.Forward : Direction.None;
                }
            }
            // When finger.Swipe is false the direction is left unchanged, and the previous one is
            // sent again.
            NewInput();
        }
    }
}
