/*
 * Moves a CharacterController each frame from stick input taken relative to the camera's axes. It
 * turns the character toward the flattened move direction and plays the walking audio, with a
 * pitch set by that horizontal input, only while moving.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private float _moveSpeed;
    [SerializeField] private InputActionReference _moveAction;
    [SerializeField] private CharacterController _playerController;
    [SerializeField] private Camera _camera;
    [SerializeField] private float _rotateSpeed;
    [SerializeField] private AudioSource _walkingAudio;
    [SerializeField] private float _walkingAudioSpeedMultiplier;
    [SerializeField] private Animator _animator;

    private void Update()
    {
        Vector2 stickInput = _moveAction.action.ReadValue<Vector2>();
        Vector3 movement = _camera.transform.right * stickInput.x + _camera.transform.forward * stickInput.y;
        Vector3 lookDirection = new Vector3(movement.x, 0, movement.z).normalized;
        // Set after lookDirection is computed, so facing stays flat. The constant downward part
        // keeps the controller pressed toward the ground, scaled like the rest: -2 × _moveSpeed ×
        // deltaTime.
        movement.y = -2;

        _playerController.Move(movement * _moveSpeed * Time.deltaTime);
        // The controller's velocity includes the downward component, so Speed is not purely
        // horizontal.
        _animator.SetFloat("Speed", _playerController.velocity.magnitude);
        if (lookDirection.magnitude > 0.01f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(lookDirection), _rotateSpeed * Time.deltaTime);
            if (!_walkingAudio.isPlaying) _walkingAudio.Play();
            // Uses the length of the unnormalized horizontal movement, so a pitched camera or a
            // partly pressed stick lowers the pitch.
            _walkingAudio.pitch = new Vector2(movement.x, movement.z).magnitude * _walkingAudioSpeedMultiplier;

        }
        else
        {
            if (_walkingAudio.isPlaying) _walkingAudio.Pause();
        }
    }

}
