using UnityEngine;


/// <summary>
/// Drives a ConfigurableJoint's targetRotation from a local rotation relative to the joint's
/// starting pose.
/// </summary>
public static class ConfigurableJointExtensions
{
    public static void SetTargetRotationLocal(this ConfigurableJoint joint, Quaternion targetLocalRotation, Quaternion startLocalRotation)
    {

        // Logs an error but still applies the rotation.
        if (joint.configuredInWorldSpace)
        {
            Debug.LogError("SetTargetRotationLocal should not be used with joints that are configured in world space. For world space joints, use SetTargetRotation.", joint);
        }
        SetTargetRotationInternal(joint, targetLocalRotation, startLocalRotation, Space.Self);
    }

    /// <summary>
    /// The result is inverse(jointSpace) × start × inverse(target) × jointSpace. When target equals
    /// start, it is identity.
    /// </summary>
    static void SetTargetRotationInternal(ConfigurableJoint joint, Quaternion targetLocalRotation, Quaternion startLocalRotation, Space space)
    {
        // Calculate the rotation expressed by the joint's axis and secondary axis
        Vector3 right = joint.axis;
        // Joint space uses axis as right, and axis × secondaryAxis as forward.
        Vector3 forward = Vector3.Cross(joint.axis, joint.secondaryAxis).normalized;
        Vector3 up = Vector3.Cross(forward, right).normalized;
        Quaternion worldToJointSpace = Quaternion.LookRotation(forward, up);

        // Transform into world space
        Quaternion resultRotation = Quaternion.Inverse(worldToJointSpace);

        // Counter-rotate and apply the new local rotation.
        // Joint space is the inverse of world space, so we need to invert our value
        if (space == Space.World)
        {
            resultRotation *= startLocalRotation * Quaternion.Inverse(targetLocalRotation);
        }
        else
        {
            resultRotation *= startLocalRotation * Quaternion.Inverse(targetLocalRotation);
        }

        // Transform back into joint space
        resultRotation *= worldToJointSpace;

        // Set target rotation to our newly calculated rotation
        joint.targetRotation = resultRotation;
    }
}
/// <summary>
/// Makes this body's joint follow the local rotation of _targetRigidbody.
/// </summary>
public class SyncPhysicsObjects : MonoBehaviour
{
    Rigidbody _rigidbody;
    ConfigurableJoint _joint;
    Quaternion _initialLocalRotation;

    [SerializeField] Rigidbody _targetRigidbody;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _joint = GetComponent<ConfigurableJoint>();
        // Captured in Awake as the rest pose that every later target is measured from.
        _initialLocalRotation = _rigidbody.transform.localRotation;
    }

    public void SyncToAnimation()
    {
        _joint.targetAngularVelocity = Vector3.one * 1000;
        _joint.SetTargetRotationLocal(_targetRigidbody.transform.localRotation, _initialLocalRotation);
    }
}
