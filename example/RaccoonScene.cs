/*
 * Builds scene 0 in code each time the registered builder runs and publishes it through the static
 * Current, so the host can reach the raccoon, its two input actions and the scene objects. The
 * layout runs along the z axis: raccoon at 0, road trigger at 5, fence trigger at 10, egg at 14,
 * vegetable at 17 and water at 22, on a ground 20 wide and 60 long. Each script's private fields
 * go to PlayerLoop.Set as name and value pairs. Only the two foods are put on layer 6.
 */
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Util;

// Scene 0, built as the Unity scene would be: every serialized field that the scripts read is set.
public class RaccoonScene
{
    /// <summary>
    /// Food layer. The grabber receives the mask 1 &lt;&lt; 6, which is 64.
    /// </summary>
    public const int GrabbableLayer = 6;

    /// <summary>
    /// Replaced on every build, so it always points at the newest scene.
    /// </summary>
    public static RaccoonScene Current { get; private set; }

    /// <summary>
    /// The host sets values and presses on these, and the same instances are handed to the movement
    /// and grab scripts below.
    /// </summary>
    public readonly InputActionReference MoveAction = new InputActionReference();
    public readonly InputActionReference GrabAction = new InputActionReference();
    public readonly GameObject Raccoon = new GameObject("Raccoon");
    public readonly GameObject SpeechBubble;
    public readonly TextMeshPro SpeechText;
    public readonly ObjectGrabber Grabber;
    public readonly CinemachineVirtualCameraBase CloseUpCamera;
    public readonly Image Blocker;
    public readonly GrabableFood Egg, Vegetable;

    public static void Register()
    {
        // Each LoadScene(0) calls this lambda, which builds a whole new scene before Current is
        // replaced.
        SceneManager.Register(0, () => Current = new RaccoonScene());
    }

    private RaccoonScene()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 3f, -6f);
        CloseUpCamera = new GameObject("Close-up Camera").AddComponent<CinemachineVirtualCameraBase>();
        CloseUpCamera.transform.position = new Vector3(0f, 1f, 3f);
        new GameObject("Ground").AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 60f);
        Blocker = new GameObject("Blocker").AddComponent<Image>();
        Blocker.color = new Color(0f, 0f, 0f, 0f);

        Raccoon.transform.position = new Vector3(0f, 1f, 0f);
        Raccoon.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 1f);
        Raccoon.AddComponent<Rigidbody>().linearDamping = 5f;
        Animator animator = Raccoon.AddComponent<Animator>();
        PlayerLoop.Set(Raccoon.AddComponent<SimplePhysicsMovement>(), "_moveSpeed", 20f, "_maxMoveSpeed", 3f, "_rotateSpeed", 360f,
            "_camera", camera, "_moveAction", MoveAction, "_animator", animator, "_walkingAudio", Raccoon.AddComponent<AudioSource>(), "_walkingAudioSpeedMultiplier", 1f);

        Grabber = Raccoon.AddComponent<ObjectGrabber>();
        // One Hold child serves as both the parent and the position for held items, 0.6 ahead of
        // the raccoon's centre.
        Transform hold = Child(Raccoon, "Hold", 0f, 0.3f, 0.6f);
        // The limbs mirror each other across x at plus and minus 0.2, and the head hint and head
        // base start at the same point.
        PlayerLoop.Set(Grabber, "_holdParent", hold, "_holdPos", hold, "_upperBodyRig", Raccoon.AddComponent<Rig>(), "_grabAction", GrabAction,
            "_grabRadius", 1.2f, "_grabbableLayer", (LayerMask)(1 << GrabbableLayer), "_grabBehindDotVal", 0.2f, "_followTargetTime", 0.25f,
            "_headHint", Child(Raccoon, "Head Hint", 0f, 0.6f, 0.4f), "_headBasePos", Child(Raccoon, "Head Base", 0f, 0.6f, 0.4f),
            "_leftArmShoulder", Child(Raccoon, "Left Shoulder", -0.2f, 0.3f, 0.3f), "_leftArmHint", Child(Raccoon, "Left Hint", -0.2f, 0f, 0.5f),
            "_leftHandDefaultPos", Child(Raccoon, "Left Hand", -0.2f, 0f, 0.5f), "_leftHandConstraint", Raccoon.AddComponent<TwoBoneIKConstraint>(),
            "_rightArmShoulder", Child(Raccoon, "Right Shoulder", 0.2f, 0.3f, 0.3f), "_rightArmHint", Child(Raccoon, "Right Hint", 0.2f, 0f, 0.5f),
            "_rightHandDefaultPos", Child(Raccoon, "Right Hand", 0.2f, 0f, 0.5f), "_rightHandConstraint", Raccoon.AddComponent<TwoBoneIKConstraint>());

        // Sits 1.5 above the raccoon and starts hidden. The host reads the bubble being active as
        // the raccoon speaking.
        SpeechBubble = Child(Raccoon, "Speech Bubble", 0f, 1.5f, 0f).gameObject;
        SpeechText = SpeechBubble.AddComponent<TextMeshPro>();
        SpeechBubble.SetActive(false);
        PlayerLoop.Set(Raccoon.AddComponent<RacoonSpeech>(), "_speechBubble", SpeechBubble, "_SpeechBubbleText", SpeechText);
        PlayerLoop.Set(Raccoon.AddComponent<PlayerProgression>(), "_roadTrigger", Box<ColliderTrigger>("Road", 5f), "_fenceTrigger", Box<ColliderTrigger>("Fence", 10f),
            "_interactableWater", Box<InteractableWater>("Water", 22f));
        PlayerLoop.Set(Raccoon.AddComponent<StartingSequence>(), "_player", Raccoon, "_camera", CloseUpCamera, "_blocker", Blocker);

        Egg = Food("Egg", ItemType.Egg, 14f);
        Vegetable = Food("Vegetable", ItemType.Vegetable, 17f);
    }

    /// <summary>
    /// Parents first and then sets localPosition, so the coordinates are relative to the parent.
    /// For a parent at (0, 1, 0) with no rotation, Hold at (0, 0.3, 0.6) lands at (0, 1.3, 0.6) in
    /// the world.
    /// </summary>
    private static Transform Child(GameObject parent, string name, float x, float y, float z)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent.transform);
        child.localPosition = new Vector3(x, y, z);
        return child;
    }

    /// <summary>
    /// Makes a 20 by 2 by 2 trigger centred at height 1, so it spans the ground's width and reaches
    /// 1 to either side of z. For the road at z 5, that is z 4 to 6. The component of type T is
    /// added last and returned.
    /// </summary>
    private static T Box<T>(string name, float z) where T : Component, new()
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(0f, 1f, z);
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(20f, 2f, 2f);
        collider.isTrigger = true;
        return box.AddComponent<T>();
    }

    /// <summary>
    /// Sets the layer while creating the object, so the grabber's mask can match it. The rigidbody
    /// starts non-kinematic, the hand targets sit 0.15 to each side, and the prompt and highlight
    /// start hidden.
    /// </summary>
    private static GrabableFood Food(string name, ItemType type, float z)
    {
        GameObject food = new GameObject(name) { layer = GrabbableLayer };
        food.transform.position = new Vector3(0f, 1f, z);
        food.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        food.AddComponent<Rigidbody>();
        GrabableFood grabable = food.AddComponent<GrabableFood>();
        grabable.ObjectType = type;
        grabable.LeftHandPosition = Child(food, "Left Hand Target", -0.15f, 0f, 0f);
        grabable.RightHandPosition = Child(food, "Right Hand Target", 0.15f, 0f, 0f);
        GameObject prompt = Child(food, "Prompt", 0f, 0.5f, 0f).gameObject;
        GameObject highlight = Child(food, "Highlight", 0f, 0f, 0f).gameObject;
        prompt.SetActive(false);
        highlight.SetActive(false);
        PlayerLoop.Set(grabable, "_prompt", prompt, "_highlight", highlight);
        return grabable;
    }
}
