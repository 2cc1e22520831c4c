/*
 * Spins an object and swings it back and forth along a vector around its starting point. Random
 * axis, direction and phase are chosen once in Start and written into the custom fields, so Update
 * and GetCurrentMovementVector read only those fields. Movement is applied through the Rigidbody's
 * MovePosition.
 */
using UnityEngine;

public class CustomRotationAndMovement : MonoBehaviour
{
    //ROTATION
    [System.Serializable]
    public class RotationClass
    {
        public bool isEnabled = false;

        public bool isEnabledOffset = false;
        public bool isRandomOffset = false;
        public float customStartOffset = 0f;
        /// <summary>
        /// Minimum at index 0 and maximum at index 1, read only when both isEnabledOffset and
        /// isRandomOffset are set.
        /// </summary>
        public float[] randomStartOffset = new float[2];

        public bool isRandomDirection = false;

        public bool isRandomRotationVector = false;
        public Vector3 customRotationVector = Vector3.zero;
        public Vector3[] randomRotationVector = new Vector3[2];

        public float rotationSpeed = 1f;
    }
    public RotationClass rotation = new RotationClass();

    //MOVEMENT
    [System.Serializable]
    public class MovementClass
    {
        public bool isEnabled = false;

        public bool isEnabledOffset = false;
        public bool isRandomOffset = false;
        public float customStartOffset = 0f;
        public float[] randomStartOffset = new float[2];

        public bool isRandomDirection = false;

        public Vector3 customMovementVector = Vector3.zero;
        public float movementSpeed;
    }
    public MovementClass movement = new MovementClass();

    Vector3 originalPosition;

    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        originalPosition = transform.position;

        //Random RotationVector
        if (rotation.isRandomRotationVector)
        {
            rotation.customRotationVector = new Vector3(
               Random.Range(rotation.randomRotationVector[0].x, rotation.randomRotationVector[1].x),
               Random.Range(rotation.randomRotationVector[0].y, rotation.randomRotationVector[1].y),
               Random.Range(rotation.randomRotationVector[0].z, rotation.randomRotationVector[1].z)
               );
        }

        //Random Rotation Direction
        if (rotation.isRandomDirection)
        {
            // Random.Range with ints excludes the top value, giving 0 or 1, which maps to -1 or +1
            // and flips the whole vector or leaves it.
            rotation.customRotationVector *= (Random.Range(0, 2) * 2 - 1);
        }
        
        //Rotation Start Offset
        if (rotation.isEnabledOffset)
        {
            if (rotation.isRandomOffset)
            {
                rotation.customStartOffset = Random.Range(rotation.randomStartOffset[0], rotation.randomStartOffset[1]);
            }

            // The offset counts seconds of turning at rotationSpeed 1, because rotationSpeed is
            // not applied here: vector (0, 90, 0) with offset 2 starts the object turned 180
            // degrees about Y.
            transform.Rotate(rotation.customRotationVector * rotation.customStartOffset);
        }

        //Random Movement Direction
        if (movement.isRandomDirection)
        {
            movement.customMovementVector *= (Random.Range(0, 2) * 2 - 1);
        }

        // The movement offset is not applied here; Update adds it to Time.time as a phase shift.
        if(movement.isEnabledOffset && movement.isRandomOffset)
        {
            movement.customStartOffset = Random.Range(movement.randomStartOffset[0], movement.randomStartOffset[1]);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // Marks the two ends of the swing; originalPosition is only set in Start, so outside play
        // mode it stays at zero.
        Gizmos.DrawLine(originalPosition + movement.customMovementVector, originalPosition - movement.customMovementVector);
        Gizmos.DrawSphere(originalPosition + movement.customMovementVector, 0.05f);
        Gizmos.DrawSphere(originalPosition - movement.customMovementVector, 0.05f);
    }

    void Update()
    {
        if (rotation.isEnabled)
        {
            transform.Rotate(rotation.customRotationVector * rotation.rotationSpeed * Time.deltaTime);
        }


        if (movement.isEnabled)
        {
            // The sine keeps the object within originalPosition plus or minus
            // customMovementVector; movementSpeed 2, for example, gives one full cycle every pi
            // seconds.
            GetComponent<Rigidbody>().MovePosition
            (
                originalPosition + movement.customMovementVector * Mathf.Sin(movement.movementSpeed * (Time.time + movement.customStartOffset))
            );
        }
    }

    /// <summary>
    /// Returns the same target position Update moves to, not a direction, for the current
    /// Time.time.
    /// </summary>
    public Vector3 GetCurrentMovementVector()
    {
        return originalPosition + movement.customMovementVector * Mathf.Sin(movement.movementSpeed * (Time.time + movement.customStartOffset));
    }
}
