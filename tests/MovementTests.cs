/*
 * Checks four movement scripts frame by frame, using a fresh Body and a camera that looks along
 * +x, so forward input should become motion along +x. Components get their references and tuning
 * as name–value pairs through PlayerLoop.Set. Input comes from Input axes or an InputAction value,
 * and StoryTests.Play runs time before velocity, facing, sound and joint targets are checked.
 */
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The other movement scripts, each on a small object of its own, with a camera that looks along +x.
public class MovementTests
{
    private readonly GameObject _body;
    private readonly Camera _camera;
    private readonly InputActionReference _move = new InputActionReference();

    /// <summary>
    /// xUnit builds a new instance for every test, so the loop is cleared and the body and camera
    /// are rebuilt before each one.
    /// </summary>
    public MovementTests()
    {
        PlayerLoop.Clear();
        _body = new GameObject("Body");
        _camera = new GameObject("Camera").AddComponent<Camera>();
        _camera.transform.rotation = Quaternion.LookRotation(Vector3.right);
    }

    [Fact]
    public void CameraRelativeMovementPushesBrakesAndTurns()
    {
        Rigidbody rigidbody = _body.AddComponent<Rigidbody>();
        AudioSource walking = _body.AddComponent<AudioSource>();
        PlayerLoop.Set(_body.AddComponent<CameraRelativeMovement>(), "_cameraTransform", _camera.transform, "_animator", _body.AddComponent<Animator>(),
            "_walkingAudio", walking);
        Input.SetAxis("Vertical", 1f);
        StoryTests.Play(2f);
        // With forward input alone, speed builds only along +x: after two seconds it must lie
        // between 6 and 6.81, with z near zero.
        Assert.InRange(rigidbody.linearVelocity.x, 6f, 6.81f);
        Assert.Equal(0f, rigidbody.linearVelocity.z, 3);
        Assert.True(_body.transform.forward.x > 0.99f);
        Assert.True(walking.isPlaying);
        // Releasing the input must brake the body to under 0.01 within a second and stop the
        // walking audio.
        Input.SetAxis("Vertical", 0f);
        StoryTests.Play(1f);
        Assert.True(rigidbody.linearVelocity.magnitude < 0.01f);
        Assert.False(walking.isPlaying);
    }

    [Fact]
    public void PhysicsMovementPushesUnderMaxSpeedAndSyncsItsJoints()
    {
        Rigidbody rigidbody = _body.AddComponent<Rigidbody>();
        // A _maxSpeed of 2 against a _moveSpeed of 10 exposes the cap, so after two seconds the x
        // velocity must sit between 2 and 2.2.
        PlayerLoop.Set(_body.AddComponent<PhysicsMovement>(), "_rigidbody", rigidbody, "_moveAction", _move, "_camera", _camera,
            "_animator", _body.AddComponent<Animator>(), "_moveSpeed", 10f, "_maxSpeed", 2f, "_rotateSpeed", 90f);
        GameObject limb = new GameObject("Limb"), bone = new GameObject("Bone");
        limb.transform.SetParent(_body.transform);
        limb.AddComponent<Rigidbody>();
        ConfigurableJoint joint = limb.AddComponent<ConfigurableJoint>();
        // The limb's joint follows a separate bone whose local rotation faces +x. The joint's
        // target rotation must end within a degree of that rotation's inverse, and its target
        // angular velocity x must read 1000.
        PlayerLoop.Set(limb.AddComponent<SyncPhysicsObjects>(), "_targetRigidbody", bone.AddComponent<Rigidbody>());
        bone.transform.localRotation = Quaternion.LookRotation(Vector3.right);
        _move.action.SetValue(new Vector2(0f, 1f));
        StoryTests.Play(2f);
        Assert.InRange(rigidbody.linearVelocity.x, 2f, 2.2f);
        Assert.Equal(0f, rigidbody.linearVelocity.z, 3);
        Assert.Equal(0f, Quaternion.Angle(Quaternion.Inverse(bone.transform.localRotation), joint.targetRotation), 1);
        Assert.Equal(1000f, joint.targetAngularVelocity.x);
    }

    [Fact]
    public void SetTargetRotationLocalOnAWorldSpaceJointLogsAnError()
    {
        ConfigurableJoint joint = _body.AddComponent<ConfigurableJoint>();
        joint.configuredInWorldSpace = true;
        // Console.Error is swapped for a StringWriter to catch the logged error, then put back so
        // later output reaches the real stream.
        TextWriter standardError = System.Console.Error, log = new StringWriter();
        System.Console.SetError(log);
        joint.SetTargetRotationLocal(Quaternion.identity, Quaternion.identity);
        System.Console.SetError(standardError);
        Assert.Contains("should not be used with joints that are configured in world space", log.ToString());
    }

    [Fact]
    public void PlayerControllerWalksOnTheGroundRelativeToTheCamera()
    {
        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(100f, 1f, 100f);
        _body.transform.position = new Vector3(0f, 0.5f, 0f);
        AudioSource walking = _body.AddComponent<AudioSource>();
        PlayerLoop.Set(_body.AddComponent<PlayerController>(), "_moveSpeed", 2f, "_moveAction", _move, "_playerController", _body.AddComponent<CharacterController>(),
            "_camera", _camera, "_rotateSpeed", 360f, "_walkingAudio", walking, "_walkingAudioSpeedMultiplier", 0.5f, "_animator", _body.AddComponent<Animator>());
        _move.action.SetValue(new Vector2(0f, 1f));
        StoryTests.Play(1f);
        // At _moveSpeed 2 for one second the body goes from x 0 to x 2 at the same height. The
        // positions are compared as text, so the match is only as fine as that text form.
        Assert.Equal(new Vector3(2f, 0.5f, 0f).ToString(), _body.transform.position.ToString());
        Assert.True(_body.transform.forward.x > 0.99f);
        Assert.True(walking.isPlaying);
        Assert.Equal(0.5f, walking.pitch, 3);
    }
}
