/*
 * Each frame, finds the nearest grabbable collider in an offset sphere and takes it as LookTarget.
 * When the target is far enough in front, it blends the upper-body rig weight, both arm IK hints
 * and the head hint toward the target's hand points over _followTargetTime seconds. StartLooking
 * and StopLooking share _ikHintLerpTime and save the current hint positions, so each blend in or
 * out starts from wherever the hints are. The grab action, subscribed in Awake, either snaps the
 * target to the hold pose and parents it, or releases the held object unless LockHeldObject is
 * set.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.InputSystem;

public class ObjectGrabber : MonoBehaviour
{
    [SerializeField] private Transform _holdParent;
    [SerializeField] private Rig _upperBodyRig;
    [SerializeField] private float _grabRadius;
    [SerializeField] private Vector3 _grabOffset;
    [SerializeField] private LayerMask _grabbableLayer;
    [SerializeField] private float _grabBehindDotVal;
    [SerializeField] private Transform _headHint;
    [SerializeField] private Transform _headBasePos;

    [Header("Left Hand")]
    [SerializeField] private Transform _leftArmShoulder;
    [SerializeField] private Transform _leftArmHint;
    [SerializeField] private Transform _leftHandDefaultPos;
    [SerializeField] private TwoBoneIKConstraint _leftHandConstraint;

    [Header("Right Hand")]
    [SerializeField] private Transform _rightArmShoulder;
    [SerializeField] private Transform _rightArmHint;
    [SerializeField] private Transform _rightHandDefaultPos;
    [SerializeField] private TwoBoneIKConstraint _rightHandConstraint;
    [SerializeField] private Transform _holdPos;

    [SerializeField] private InputActionReference _grabAction;

    [SerializeField] public GrabableObject LookTarget;
    [SerializeField] public GrabableObject CurrentlyGrabbing;
    [SerializeField] private float _followTargetTime;
    [SerializeField] public bool LockHeldObject;

    private float _ikHintLerpTime;
    private Vector3 _startLookPos;
    private Vector3 _startLeftHandLookPos;
    private Vector3 _startRightHandLookPos;
    private bool isLooking;

    private void Awake()
    {
        _ikHintLerpTime = 0;
        _grabAction.action.performed += OnGrab;
    }
    private void OnDestroy()
    {
        _grabAction.action.performed -= OnGrab;
    }
    private void Update()
    {
        Collider[] detectedColliders = Physics.OverlapSphere(transform.position + _grabOffset, _grabRadius, _grabbableLayer);
        // Colliders whose own GrabableObject refuses grabbing are dropped, and colliders with no
        // GrabableObject on themselves pass because the null result coalesces to true.
        detectedColliders = detectedColliders?.Where(o => o?.GetComponent<GrabableObject>()?.CanBeGrabbed ?? true).ToArray();
        if (detectedColliders.Length > 0)
        {
            // Picks the nearest collider by squared distance to this object's pivot, not to the
            // offset sphere centre, then looks up GrabableObject on it or a parent.
            GrabableObject newTarget = detectedColliders.OrderBy(x =>
                (x.transform.position - transform.position).sqrMagnitude
            ).FirstOrDefault().GetComponentInParent<GrabableObject>();
            if (newTarget != LookTarget)
            {
                // StopLooking clears the old target's prompt and sets LookTarget to null, which is
                // why LookTarget is assigned again straight after.
                StopLooking();
            }
            LookTarget = newTarget;

            // The offset is not normalized, so the dot grows with distance: a target 2 units
            // straight ahead scores 2, and anything behind scores below 0.
            if (Vector3.Dot(LookTarget.transform.position - transform.position, transform.forward) > _grabBehindDotVal)
            {
                StartLooking();
            }
            else
            {
                StopLooking();
            }
        }
        else
        {
            StopLooking();
        }

        // Blend-in runs only while nothing is held, so holding an object freezes the hand hints
        // where the grab put them.
        if(LookTarget && isLooking && !CurrentlyGrabbing)
        {
            _upperBodyRig.weight = Mathf.Lerp(0, 1, _ikHintLerpTime);

            _leftHandConstraint.weight = Mathf.Lerp(0, 1, _ikHintLerpTime);
            _leftArmHint.position = Vector3.Lerp(_startLeftHandLookPos, LookTarget.LeftHandPosition.position, _ikHintLerpTime);
            // Points the hint's forward along this object's up and its up from the shoulder toward
            // the hand target.
            _leftArmHint.rotation = Quaternion.LookRotation(transform.up, LookTarget.LeftHandPosition.position - _leftArmShoulder.position);

            _rightHandConstraint.weight = Mathf.Lerp(0, 1, _ikHintLerpTime);
            _rightArmHint.position = Vector3.Lerp(_startRightHandLookPos, LookTarget.RightHandPosition.position, _ikHintLerpTime);
            _rightArmHint.rotation = Quaternion.LookRotation(transform.up, LookTarget.RightHandPosition.position - _rightArmShoulder.position);

            // The head hint aims at the midpoint between the two arm hints.
            _headHint.position = Vector3.Lerp(_startLookPos, (_leftArmHint.position + _rightArmHint.position) / 2f, _ikHintLerpTime);
            // Grows by deltaTime/_followTargetTime, so it reaches 1 after _followTargetTime
            // seconds. It may step slightly past 1, and Lerp clamps that.
            if (_ikHintLerpTime <= 1) _ikHintLerpTime += Time.deltaTime / _followTargetTime;
        }
        else if(!isLooking && _ikHintLerpTime <= 1) {
            _ikHintLerpTime += Time.deltaTime / _followTargetTime;
            _upperBodyRig.weight = Mathf.Lerp(1, 0, _ikHintLerpTime);
            _headHint.position = Vector3.Lerp(_startLookPos, _headBasePos.position, _ikHintLerpTime);
            if(!CurrentlyGrabbing)
            {
                _leftArmHint.position = Vector3.Lerp(_startLeftHandLookPos, _leftHandDefaultPos.position, _ikHintLerpTime);
                _rightArmHint.position = Vector3.Lerp(_startRightHandLookPos, _rightHandDefaultPos.position, _ikHintLerpTime);
                _leftHandConstraint.weight = Mathf.Lerp(1, 0, _ikHintLerpTime);
                _rightHandConstraint.weight = Mathf.Lerp(1, 0, _ikHintLerpTime);
            }
        }
    }

    private void StartLooking()
    {
        // The guard keeps later frames on the same target from restarting the blend.
        if (!isLooking)
        {
            _ikHintLerpTime = 0;
            LookTarget.Prompt(true);
            LookTarget.SetTargeted(true);
            _startLookPos = _headHint.position;
            _startLeftHandLookPos = _leftArmHint.position;
            _startRightHandLookPos = _rightArmHint.position;

            isLooking = true;
        }
    }

    public void StopLooking()
    {
        if (LookTarget)
        {
            LookTarget.Prompt(false);
            LookTarget.SetTargeted(false);
            LookTarget = null;
        }
        // Restarts the blend timer from the current hint positions, so blend-out begins where
        // blend-in stopped.
        if(isLooking)
        {
            _ikHintLerpTime = 0;
            _startLookPos = _headHint.position;
            _startLeftHandLookPos = _leftArmHint.position;
            _startRightHandLookPos = _rightArmHint.position;
            isLooking = false;
        }
    }
    public bool CheckGrabbedObjectType(Util.ItemType itemType)
    {
        // Reads the type of the held object, so it needs something to be held.
        return itemType == CurrentlyGrabbing.ObjectType;
    }


    public void OnGrab(InputAction.CallbackContext context)
    {
        if (!CurrentlyGrabbing)
        {
            if (LookTarget)
            {
                CurrentlyGrabbing = LookTarget;
                CurrentlyGrabbing.transform.position = _holdPos.position;
                // Snaps the object to the hold pose before parenting, so it keeps that pose
                // relative to _holdParent.
                CurrentlyGrabbing.transform.rotation = _holdPos.rotation;

                _leftArmHint.position = LookTarget.LeftHandPosition.position;
                _leftArmHint.rotation = Quaternion.LookRotation(transform.up, LookTarget.LeftHandPosition.position - transform.position);
                _rightArmHint.position = LookTarget.RightHandPosition.position;
                _rightArmHint.rotation = Quaternion.LookRotation(transform.up, LookTarget.RightHandPosition.position - transform.position);

                CurrentlyGrabbing.transform.SetParent(_holdParent);
                CurrentlyGrabbing.Interact();
                // Clears the prompt on the now-held object. Because CurrentlyGrabbing is set, the
                // hands are left on the object during blend-out.
                StopLooking();
            }
        }
        else
        {
            // While LockHeldObject is true, pressing grab again does not drop the item.
            if (!LockHeldObject) ReleaseHeldItem();
        }
    }

   public void ReleaseHeldItem()
    {
        // Saves the current hint positions as the starting points for the next blend.
        _startLookPos = _headHint.position;
        _startLeftHandLookPos = _leftArmHint.position;
        _startRightHandLookPos = _rightArmHint.position;
        CurrentlyGrabbing.transform.SetParent(null);
        CurrentlyGrabbing.StopHolding();
        CurrentlyGrabbing = null;
        StopLooking();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + _grabOffset, _grabRadius);
    }

    public void TryEat()
    {
        // Only GrabableFood is eaten. Any other held object stays in hand.
        if (CurrentlyGrabbing is GrabableFood food)
        {
            ReleaseHeldItem();
            // Releasing first unparents the food and calls StopHolding before the object is
            // destroyed.
            Destroy(food.gameObject);
        }
    }
}
