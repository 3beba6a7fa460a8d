/*
 * Tracks a story step in progression that indexes _texts. The road trigger moves it from -1 to 0
 * and the fence trigger from 0 to 1. Holding food while in step 1, 3 or 4 sets step 2. Cleaned
 * food sets step 3, 4 or 5 depending on what has been eaten. Each change shows the matching line
 * for six seconds through a DOTween sequence, and step 5 then starts the ending sequence.
 */
using DG.Tweening;
using UnityEngine;
using static Util;

public class PlayerProgression : MonoBehaviour
{
    /// <summary>
    /// -1 means no message yet. The values 0 to 5 index _texts.
    /// </summary>
    private int progression = -1;

    private RacoonSpeech _speech;
    private ObjectGrabber _grabber;
    [SerializeField] private ColliderTrigger _roadTrigger;
    [SerializeField] private ColliderTrigger _fenceTrigger;
    [SerializeField] private InteractableWater _interactableWater;

    private string[] _texts = new string[]
    {
        "I should block this road with something",
        "I need to break in!",
        "Looks delicious! I do need to wash it first...",
        "YUM!!!\nNow I would like an egg!",
        "YUM!!!\nNow I would like a vegetable!",
        "YUM!!!\nI'M SO HAPPY"
    };

    private Sequence _currentSequence;

    private bool _ateEgg, _ateVegetable;

    void Awake()
    {
        _speech = GetComponent<RacoonSpeech>();
        _grabber = GetComponent<ObjectGrabber>();
    }

    void Start()
    {
        _roadTrigger.OnEnter.AddListener(RoadTriggerEnter);
        _fenceTrigger.OnEnter.AddListener(FenceTriggerEnter);
        _interactableWater.OnCleanedFood.AddListener(OnCleanedFood);
    }

    private void RoadTriggerEnter(Collider other)
    {
        // Reacts only to this object's own collider.
        if (other != GetComponent<Collider>()) return;
        if(progression == -1)
        {
            progression = 0;
            DisplaySpeechBubble();
        }
    }

    private void FenceTriggerEnter(Collider other)
    {
        if (other != GetComponent<Collider>()) return;
        if(progression == 0)
        {
            progression = 1;
            DisplaySpeechBubble();
        }
    }

    /// <summary>
    /// Any type other than Egg counts as the vegetable. Eating the vegetable first gives 3, asking
    /// for an egg, and the egg afterwards gives 5.
    /// </summary>
    private void OnCleanedFood(ItemType foodType)
    {
        if(foodType == ItemType.Egg)
        {
            _ateEgg = true;
            if(!_ateVegetable)
            {
                progression = 4;
            } else
            {
                progression = 5;
            }
        } else
        {
            _ateVegetable = true;
            if (!_ateEgg)
            {
                progression = 3;
            } else
            {
                progression = 5;
            }
        }
        DisplaySpeechBubble();
    }

    private void Update()
    {
        if(progression == 1 || progression == 3 || progression == 4)
        {
            // Polled each frame. Step 2 is not in the checked set, so holding food shows the line
            // once until a later step applies.
            if (_grabber.CurrentlyGrabbing is not GrabableFood) return;
            progression = 2;
            DisplaySpeechBubble();
        }
    }

    private void DisplaySpeechBubble()
    {
        // Ends the previous bubble sequence at once, so its timing does not overlap the new one.
        _currentSequence?.Complete();
        _currentSequence = DOTween.Sequence().AppendCallback(() =>
        {
            // The closure reads progression when it runs, which is straight away since it is the
            // first callback.
            _speech.DisplaySpeechBubble(_texts[progression]);
        }).AppendInterval(6f).AppendCallback(() =>
        {
            _speech.HideSpeechBubble();
        });
        // Appended after the hide, so the ending starts six seconds after the final line appears.
        if(progression == 5)
        {
            _currentSequence.AppendCallback(() =>
            {
                GetComponent<StartingSequence>().PlayEndingSequence();
            });
        }
    }


}
