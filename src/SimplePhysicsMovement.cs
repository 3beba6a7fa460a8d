/*
 * Moves a Rigidbody from stored Input System input. FixedUpdate applies flattened camera-relative
 * force, adds extra downward force when airborne, caps speed through maxLinearVelocity, turns the
 * character, and drives walking audio and the animator. Lock and Unlock gate FixedUpdate so
 * cutscenes can hold the player still.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using static Util;

public class SimplePhysicsMovement : MonoBehaviour
{
    [SerializeField] private float _moveSpeed;
    [SerializeField] private float _maxMoveSpeed;
    [SerializeField] private float _rotateSpeed;

    [SerializeField] private Camera _camera;
    [SerializeField] private InputActionReference _moveAction;
    [SerializeField] private Animator _animator;
    [SerializeField] private AudioSource _walkingAudio;
    [SerializeField] private float _walkingAudioSpeedMultiplier;

    private Vector3 _inputMoveDirection;
    private Rigidbody _rigidbody;
    private bool _isLocked;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // maxLinearVelocity caps the body's whole linear speed, including falling.
        _rigidbody.maxLinearVelocity = _maxMoveSpeed;
        // Pitch is set once here and does not follow speed.
        _walkingAudio.pitch = _walkingAudioSpeedMultiplier;
    }
    public void Lock()
    {
        _isLocked = true;
        // FixedUpdate returns early while locked, so the audio and animator Speed are reset here
        // instead.
        if (_walkingAudio) _walkingAudio.Stop();
        _animator.SetFloat("Speed", 0);
    }
    public void Unlock()
    {
        _isLocked = false;
    }

    private void Update()
    {
        _inputMoveDirection = _moveAction.action.ReadValue<Vector2>();
    }
    RaycastHit[] _hits = new RaycastHit[20];
    void FixedUpdate()
    {
        if (_isLocked) return;
        // Ground check: hits on the character's own hierarchy are skipped, and any other hit
        // within 0.5 units below counts.
        int bufferLength = Physics.SphereCastNonAlloc(_rigidbody.position, 0.1f, transform.up * -1, _hits, 0.5f);
        bool isGrounded = false;
        for (int i = 0; i < bufferLength; i++)
        {
            if (_hits[i].transform.root == transform) continue;
            isGrounded = true;
            break;
        }
        if (!isGrounded)
        {
            // Uses the default force mode, so this extra pull scales inversely with mass.
            _rigidbody.AddForce(Vector3.down * 10);
        }

        Vector3 moveDirection = _camera.transform.right * _inputMoveDirection.x + _camera.transform.forward * _inputMoveDirection.y;
        // y is dropped without renormalizing, so a camera pitched 30° down gives forward input
        // about 0.87 of its force.
        moveDirection.y = 0;
        _rigidbody.AddForce(moveDirection * _moveSpeed);
        _rigidbody.maxLinearVelocity = _maxMoveSpeed;

        // The threshold is on raw input, so small stick drift does not turn the character.
        if (_inputMoveDirection.magnitude > 0.1f)
        {
            Quaternion newRotation = Quaternion.LookRotation(moveDirection.normalized, transform.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, newRotation, _rotateSpeed * Time.deltaTime);
        }
        if(_walkingAudio)
        {
            // Footsteps play only above 0.2 m/s, whatever the input.
            if (_rigidbody.linearVelocity.magnitude > 0.2f)
            {
                if (!_walkingAudio.isPlaying) _walkingAudio.Play();
            }
            else
            {
                _walkingAudio.Stop();
            }
        }

        _animator.SetFloat("Speed", _rigidbody.linearVelocity.magnitude);
    }
}
