/*
 * Reads an Input System move vector in Update and applies it in FixedUpdate as a force on a
 * Rigidbody along the camera's axes. Each physics step runs a short sphere-cast ground check, then
 * has every child SyncPhysicsObjects match its joint to the animated pose. It then sends forward
 * speed to the animator, pushes while below _maxSpeed and turns the transform toward the input.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PhysicsMovement : MonoBehaviour
{
    [SerializeField] private Rigidbody _rigidbody;
    [SerializeField] private ConfigurableJoint _joint;
    [SerializeField] private float _moveSpeed;
    [SerializeField] private InputActionReference _moveAction;
    [SerializeField] private Camera _camera;
    [SerializeField] private float _rotateSpeed;
    [SerializeField] private Animator _animator;

    [SerializeField] private SyncPhysicsObjects[] _syncObjects;

    private Vector2 _moveInput;
    private bool _isGrounded;

    private void Awake()
    {
        // Replaces any array assigned in the Inspector with the SyncPhysicsObjects components
        // found on this object and its children.
        _syncObjects = GetComponentsInChildren<SyncPhysicsObjects>();
    }

    private void Update()
    {
        _moveInput = _moveAction.action.ReadValue<Vector2>();
    }
    [SerializeField] private float _maxSpeed;

    RaycastHit[] _hits = new RaycastHit[20];
    void FixedUpdate()
    {
        _isGrounded = false;
        // Casts a 0.1 radius sphere 0.5 units down into a reused buffer of 20 hits.
        int bufferLength = Physics.SphereCastNonAlloc(_rigidbody.position, 0.1f, transform.up * -1, _hits, 0.5f);
        for (int i = 0; i < bufferLength; i++)
        {
            // Hits whose root is this transform belong to the character itself and do not count as
            // ground.
            if (_hits[i].transform.root == transform) continue;
            _isGrounded = true;
            break;

        }
        foreach (SyncPhysicsObjects syncObject in _syncObjects) syncObject.SyncToAnimation();

        float moveMagnitude = _moveInput.magnitude;
        // Projects velocity onto the facing direction, so the animator gets no sideways or falling
        // speed.
        Vector3 dir = transform.forward * Vector3.Dot(transform.forward, _rigidbody.linearVelocity);
        _animator.SetFloat("Speed", dir.magnitude);
        Vector3 moveVec = _camera.transform.right * _moveInput.x + _camera.transform.forward * _moveInput.y;
        // Force is added only while total speed is below _maxSpeed. Camera axes are not flattened,
        // so camera pitch also tilts the push.
        if(_rigidbody.linearVelocity.magnitude < _maxSpeed) _rigidbody.AddForce(moveVec * _moveSpeed);
        
        if (moveMagnitude > 0.1f)
        {
            // The target facing is built from raw stick axes in world space, with y negated,
            // rather than from moveVec.
            Quaternion look = Quaternion.LookRotation(new Vector3(_moveInput.x, 0, -_moveInput.y), transform.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, look, _rotateSpeed * Time.deltaTime);
        }
    }
}
