/*
 * Plays short camera cutscenes around the player. At start it locks movement, turns the player
 * toward a Cinemachine camera, gives that camera top priority and shows an opening line after one
 * second, then unlocks and hides the line three seconds later. The ending uses the same framing,
 * then fades _blocker to opaque over one second and loads scene index 0.
 */
using DG.Tweening;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartingSequence : MonoBehaviour
{
    [SerializeField] private GameObject _player;
    [SerializeField] private CinemachineVirtualCameraBase _camera;
    [SerializeField] private Image _blocker;

    private void Start()
    {
        PlayStartingSequence();
    }

    void PlayStartingSequence()
    {
        SimplePhysicsMovement playerMovement = _player.GetComponent<SimplePhysicsMovement>();
        RacoonSpeech playerSpeech = _player.GetComponent<RacoonSpeech>();
        playerMovement.Lock();
        Vector3 cameraLookPos = _camera.transform.position;
        // Matching the player's height makes LookAt turn only around the vertical axis.
        cameraLookPos.y = playerMovement.transform.position.y;
        _player.transform.LookAt(cameraLookPos);
        // Cinemachine uses the live camera with the highest priority, so 999 takes over here and
        // -1 gives control back.
        _camera.Priority = 999;
        DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
        {
            playerSpeech.DisplaySpeechBubble("I'm very hungry! I want to find some food!");
        }).AppendInterval(3).AppendCallback(() =>
        {
            playerMovement.Unlock();
            _camera.Priority = -1;
            playerSpeech.HideSpeechBubble();
        });
    }

    public void PlayEndingSequence()
    {
        SimplePhysicsMovement playerMovement = _player.GetComponent<SimplePhysicsMovement>();
        RacoonSpeech playerSpeech = _player.GetComponent<RacoonSpeech>();
        playerMovement.Lock();
        Vector3 cameraLookPos = _camera.transform.position;
        cameraLookPos.y = playerMovement.transform.position.y;
        _player.transform.LookAt(cameraLookPos);
        _camera.Priority = 999;
        DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
        {
            playerSpeech.DisplaySpeechBubble("Num num num! I'm so happy! I think it's time to take a nap! <3");
        }).AppendInterval(3).Append(_blocker.DOFade(1,1)).AppendCallback(() =>
        {
            // The player is never unlocked here, because the scene at index 0 replaces this one.
            SceneManager.LoadScene(0);
        });
    }
}
