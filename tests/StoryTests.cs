/*
 * Plays the raccoon scene from build index 0 through its story: the opening close-up,
 * camera-relative walking, grabbing food, the road and fence lines, eating washed food, and the
 * nap that restarts the scene. Parallel tests are turned off for the whole assembly because tests
 * share static state such as the player loop, the scene builders and the console stream.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The raccoon's story, played through example/'s scene 0 as the start plays it.
public class StoryTests
{
    private readonly RaccoonScene _scene;

    /// <summary>
    /// Loading index 0 destroys what the scene held and runs its builder, so Current is read only
    /// afterwards.
    /// </summary>
    public StoryTests()
    {
        PlayerLoop.Clear();
        RaccoonScene.Register();
        SceneManager.LoadScene(0);
        _scene = RaccoonScene.Current;
    }

    /// <summary>
    /// Frames run while frame &lt; seconds / Time.deltaTime, so the count rounds up: a ratio of 2.5
    /// runs 3 frames.
    /// </summary>
    internal static void Play(float seconds)
    {
        for (int frame = 0; frame < seconds / Time.deltaTime; frame++) PlayerLoop.Frame();
    }

    /// <summary>
    /// Gives null while the bubble is hidden, even if the text still holds an older line.
    /// </summary>
    private string Said => _scene.SpeechBubble.activeSelf ? _scene.SpeechText.text : null;
    private Transform Raccoon => _scene.Raccoon.transform;

    /// <summary>
    /// Places the raccoon at the given z and runs frames so the scene reacts. In these tests z 5 is
    /// the road, 10 the fence, 13 the egg, 16 the vegetable and 22 where held food is eaten.
    /// </summary>
    private void Visit(float z, float seconds = 0.1f)
    {
        Raccoon.position = new Vector3(0f, 1f, z);
        Play(seconds);
    }

    /// <summary>
    /// Single throws unless exactly one child is named Prompt.
    /// </summary>
    private static GameObject Prompt(GrabableFood food) => food.GetComponentsInChildren<Transform>().Single(t => t.gameObject.name == "Prompt").gameObject;

    private void Grab() => _scene.GrabAction.action.Perform();

    [Fact]
    public void OpeningLocksTheRaccoonThenHandsOver()
    {
        // Forward input is held from the start, yet at 1.1 seconds the line is said with z still
        // 0. Movement stays locked until the close-up camera drops to -1.
        _scene.MoveAction.action.SetValue(new Vector2(0f, 1f));
        Play(0.5f);
        Assert.Equal(999, _scene.CloseUpCamera.Priority);
        Assert.Null(Said);
        Play(0.6f);
        Assert.Equal("I'm very hungry! I want to find some food!", Said);
        Assert.Equal(0f, Raccoon.position.z);
        Play(3f);
        Assert.Equal(-1, _scene.CloseUpCamera.Priority);
        Assert.Null(Said);
        Assert.True(Raccoon.position.z > 0f);
    }

    [Fact]
    public void WalkingFollowsTheCameraUpToMaxSpeedAndPlaysItsSound()
    {
        // Four seconds passes the opening. The raccoon faces +x, but forward input moves it along
        // +z at about 3 and turns it to face +z.
        Play(4f);
        Raccoon.rotation = Quaternion.LookRotation(Vector3.right);
        _scene.MoveAction.action.SetValue(new Vector2(0f, 1f));
        Play(2f);
        Rigidbody body = _scene.Raccoon.GetComponent<Rigidbody>();
        Assert.InRange(body.linearVelocity.z, 2.9f, 3.001f);
        Assert.Equal(0f, Raccoon.position.x, 3);
        Assert.True(Raccoon.forward.z > 0.99f);
        Assert.Equal(body.linearVelocity.magnitude, _scene.Raccoon.GetComponent<Animator>().GetFloat("Speed"));
        AudioSource walking = _scene.Raccoon.GetComponent<AudioSource>();
        Assert.True(walking.isPlaying);
        _scene.MoveAction.action.SetValue(new Vector2(0f, 0f));
        Play(2f);
        Assert.False(walking.isPlaying);
    }

    [Fact]
    public void GrabbingHoldsWhatIsInReachAndDropsItOnTheNextPress()
    {
        Play(4f);
        Grab();
        Assert.False(_scene.Grabber.CurrentlyGrabbing);
        Visit(13f);
        GameObject prompt = Prompt(_scene.Egg);
        Assert.True(prompt.activeSelf);
        // From (1, 1, 13), with the vegetable moved beside it, the egg's prompt hides and the
        // vegetable's prompt shows.
        _scene.Vegetable.transform.position = new Vector3(1f, 1f, 14f);
        Raccoon.position = new Vector3(1f, 1f, 13f);
        Play(0.1f);
        Assert.False(prompt.activeSelf);
        Assert.True(Prompt(_scene.Vegetable).activeSelf);
        Visit(13f);
        Grab();
        Assert.Same(_scene.Egg, _scene.Grabber.CurrentlyGrabbing);
        Visit(11f);
        Assert.False(prompt.activeSelf);
        // The held egg moves with the raccoon and stays 0.6 above its z.
        Assert.Equal(11.6f, _scene.Egg.transform.position.z, 3);
        // While LockHeldObject is set, a press keeps the egg. Once it is cleared, the next press
        // drops the egg, unparents it and makes it grabbable again.
        _scene.Grabber.LockHeldObject = true;
        Grab();
        Assert.Same(_scene.Egg, _scene.Grabber.CurrentlyGrabbing);
        _scene.Grabber.LockHeldObject = false;
        Grab();
        Play(0.1f);
        Assert.False(_scene.Grabber.CurrentlyGrabbing);
        Assert.Null(_scene.Egg.transform.parent);
        Assert.True(_scene.Egg.CanBeGrabbed);
    }

    [Fact]
    public void TheFenceSpeaksOnlyAfterTheRoad()
    {
        Play(4f);
        Visit(10f);
        Assert.Null(Said);
        Visit(5f);
        Assert.Equal("I should block this road with something", Said);
        Visit(10f);
        Assert.Equal("I need to break in!", Said);
    }

    [Theory]
    [InlineData(true, "YUM!!!\nNow I would like a vegetable!")]
    [InlineData(false, "YUM!!!\nNow I would like an egg!")]
    public void WashedFoodIsEatenAndTheOtherIsAskedFor(bool eggFirst, string line)
    {
        Play(4f);
        Visit(5f);
        Visit(10f);
        Visit(eggFirst ? 13f : 16f);
        Grab();
        Play(0.1f);
        Assert.Equal("Looks delicious! I do need to wash it first...", Said);
        Visit(22f);
        Assert.Equal(line, Said);
        Assert.False(_scene.Grabber.CurrentlyGrabbing);
        // The eaten food converts to false, as a destroyed Unity object does.
        Assert.False(eggFirst ? _scene.Egg : _scene.Vegetable);
        Play(1f);
        Assert.Equal(line, Said);
    }

    [Fact]
    public void EatingBothFoodsEndsInANapAndStartsOver()
    {
        Play(4f);
        Visit(13f);
        Grab();
        Visit(22f);
        Visit(16f);
        Grab();
        Visit(22f);
        Assert.Equal("YUM!!!\nI'M SO HAPPY", Said);
        // The nap line shows after 7 seconds. 4.1 seconds later the blocker is opaque and a new
        // scene is current.
        Play(7f);
        Assert.Equal("Num num num! I'm so happy! I think it's time to take a nap! <3", Said);
        Play(4.1f);
        Assert.Equal(1f, _scene.Blocker.color.a);
        Assert.NotSame(_scene, RaccoonScene.Current);
    }
}
