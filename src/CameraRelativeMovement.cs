/*
 * Moves a Rigidbody character from the legacy Horizontal and Vertical axes, relative to where a
 * camera faces on the ground plane. Each physics step runs Move, LimitMovementSpeed and
 * RotateTowardsMovement in that order. Move records the last non-zero direction in
 * _lastMoveDirection, the limiter trims velocity along that direction, and the rotation follows
 * the velocity that results. Move also starts, pitches and pauses the walking audio and sends the
 * speed to the animator.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class CameraRelativeMovement : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float _moveForce = 40f;      
    [SerializeField] private float _maxMoveSpeed = 6f;    
    /// <summary>
    /// With no input, braking acceleration is this times horizontal velocity, so it scales with
    /// speed: at 4 m/s the default gives 40 against the motion.
    /// </summary>
    [SerializeField] private float _counterForce = 10f;   

    [Header("Rotation")]
    [SerializeField] private float _rotationSpeed = 12f;  

    [Header("References")]
    [SerializeField] private Transform _cameraTransform;
    [SerializeField] private Animator _animator;

    [Header("Audio")]
    [SerializeField] private AudioSource _walkingAudio;
    [SerializeField] private float _walkingAudioSpeedMultiplier;

    private Rigidbody _rb;
    private Vector3 _lastMoveDirection;

    void Awake()
    {
        _rb = GetComponent<Rigidbody>();

        _rb.interpolation = RigidbodyInterpolation.Interpolate;
        // Freezing rotation stops collisions from spinning the body, so turning comes only from
        // MoveRotation in RotateTowardsMovement.
        _rb.freezeRotation = true;    
    }

    void FixedUpdate()
    {
        Vector2 input = new Vector2(
            Input.GetAxisRaw("Horizontal"),
            Input.GetAxisRaw("Vertical")
        );

        Move(input);
        LimitMovementSpeed();
        RotateTowardsMovement();
    }

    void Move(Vector2 input)
    {
        // Returning here also skips the audio and animator updates at the end of the method.
        if (_cameraTransform == null) return;

        Vector3 camForward = _cameraTransform.forward;
        Vector3 camRight = _cameraTransform.right;

        // Dropping y before normalizing keeps movement flat when the camera pitches: a forward of
        // (0,-0.6,0.8) becomes (0,0,1).
        camForward.y = 0f;
        camRight.y = 0f;
        camForward.Normalize();
        camRight.Normalize();

        Vector3 moveDir = (camForward * input.y +
                          camRight * input.x);

        // A squared magnitude of 0.01 means a length of 0.1. Normalizing afterwards means diagonal
        // input, with a raw length of about 1.41, gets the same force as straight input.
        if (moveDir.sqrMagnitude > 0.01f)
        {
            _lastMoveDirection = moveDir.normalized;
            _rb.AddForce(_lastMoveDirection * _moveForce, ForceMode.Acceleration);
            if (!_walkingAudio.isPlaying) _walkingAudio.Play();
            // Pitch follows the actual speed, so at 5 m/s with a multiplier of 0.2 the pitch is 1.
            _walkingAudio.pitch = _rb.linearVelocity.magnitude * _walkingAudioSpeedMultiplier;
        }
        else
        {
            if (_walkingAudio.isPlaying) _walkingAudio.Pause();
            // Horizontal braking
            Vector3 horizontalVelocity =
                new Vector3(_rb.linearVelocity.x, 0f, _rb.linearVelocity.z);

            _rb.AddForce(-horizontalVelocity * _counterForce, ForceMode.Acceleration);
        }

        _animator.SetFloat("Speed", _rb.linearVelocity.magnitude);
    }

    void LimitMovementSpeed()
    {
        // Stays zero until the first input, so there is no cap before then. After that the last
        // direction is kept, even while braking.
        if (_lastMoveDirection.sqrMagnitude < 0.01f) return;

        float currentSpeedAlongDir =
            Vector3.Dot(_rb.linearVelocity, _lastMoveDirection);

        // Only the component along the last direction is capped, and sideways velocity is left
        // alone: 8 m/s along it with a max of 6 removes 2 m/s.
        if (currentSpeedAlongDir > _maxMoveSpeed)
        {
            // Remove excess velocity
            Vector3 excessVelocity =
                _lastMoveDirection * (currentSpeedAlongDir - _maxMoveSpeed);

            _rb.linearVelocity -= excessVelocity;
        }
    }

    void RotateTowardsMovement()
    {
        Vector3 horizontalVelocity =
            new Vector3(_rb.linearVelocity.x, 0f, _rb.linearVelocity.z);

        // Skips turning below 0.1 m/s, which also keeps LookRotation from getting a near-zero
        // vector.
        if (horizontalVelocity.sqrMagnitude < 0.01f)
            return;

        Quaternion targetRotation =
            Quaternion.LookRotation(horizontalVelocity);

        // The Slerp fraction is fixed for each step, so turning eases out: with the default 12 and
        // a 0.02 s step it covers 24% of the remaining angle each step.
        Quaternion newRotation = Quaternion.Slerp(_rb.rotation, targetRotation, _rotationSpeed * Time.fixedDeltaTime);
        _rb.MoveRotation(newRotation);
    }
}
