/*
 * Drives the project's tween-based widgets frame by frame through PlayerLoop and checks where each
 * one ends up. Each test builds its objects under an inactive root and sets their fields first.
 * Only then does it activate them, so Awake sees the finished setup. Shared statics (the player
 * loop, ProfileData, and the server and game map that TestScene.Server resets) make each test
 * depend on the constructor's reset.
 */
using UnityEngine;
using Xunit;

/// <summary>The NGUI stand-in's tweens finishing into the project's label counter, boot chip and turn highlight.</summary>
public class TweenTests
{
    public TweenTests()
    {
        // Clears the shared loop so FrameCount and Exceptions start from zero for each test.
        PlayerLoop.Reset();
        ProfileData.playerId = "me";
        ProfileData.whenPlayerSitAmount = 0;
    }

    [Fact]
    public void NumberTweenCountsTheLabelToItsTarget()
    {
        UILabel label = new GameObject("Chips").AddComponent<UILabel>();
        label.text = "100";
        UILabelNumberTween counter = label.gameObject.AddComponent<UILabelNumberTween>();
        // The label starts at 100 and is counted to 1000 over 10 steps, so after the first frame
        // it reads 100 + 900 / 10 = 190.
        counter.StartTweening(1000m, 10);
        PlayerLoop.RunFrame(TestScene.Frame);
        Assert.Equal("190", label.text);
        Assert.True(TestScene.RunUntil(() => !counter.Tween, 1f));
        Assert.Equal("1000", label.text);
        // One frame was run by hand, and RunUntil stops as soon as the tween ends, so exactly 10
        // frames pass.
        Assert.Equal(10, PlayerLoop.FrameCount);
    }

    [Fact]
    public void BootChipFliesToThePotThenCallsBack()
    {
        TestScene.Audio();
        TestScene.Server("bot");
        GameObject root = TestScene.Root("Seat");
        PlayerView seat = root.AddComponent<PlayerView>();
        GameObject chip = seat.bootAmountUI;
        chip.transform.localPosition = new Vector3(-200f, -100f, 0f);
        TweenPosition flight = chip.AddComponent<TweenPosition>();
        flight.from = chip.transform.localPosition;
        // Both tweens and the chip start disabled, so only ActivateBootAmt can start the flight.
        flight.enabled = false;
        TweenAlpha fade = chip.AddComponent<TweenAlpha>();
        fade.to = 0f;
        fade.enabled = false;
        chip.SetActive(false);
        root.SetActive(true);

        int called = 0;
        // The mover is "bot", so the seat shows the chip for another player's chaal of 20.
        seat.ActivateBootAmt(MoveType.CHAAL, 20m, () => called++);
        Assert.True(chip.activeSelf);
        Assert.Equal("20", seat.playerChipAmount.text);
        TestScene.Run(0.5f);
        Assert.Equal(0, called);
        // Half a second in, the chip is still between its start at x = -200 and the pot.
        Assert.InRange(chip.transform.localPosition.x, -150f, -50f);
        Assert.True(TestScene.RunUntil(() => called == 1, 1f));
        Assert.Equal(new Vector3(9f, 88f, 0f), chip.transform.localPosition);
        // After the callback, the chip hides and is put back at its start so it can fly again.
        Assert.True(TestScene.RunUntil(() => !chip.activeSelf, 0.5f));
        Assert.Equal(new Vector3(-200f, -100f, 0f), chip.transform.localPosition);
        Assert.Equal(1, called);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RoomScreenTurnHighlightPlaysAndResets()
    {
        TestScene.Audio();
        TestScene.Server("me");
        GameObject root = TestScene.Root("RoomScreen");
        RoomScreen room = root.AddComponent<RoomScreen>();
        room.roomBtns = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            TweenScale pulse = TestScene.Child<TweenScale>(root, "RoomBtn" + i);
            pulse.from = new Vector3(0.85f, 0.85f, 0.85f);
            pulse.duration = 0.5f;
            pulse.enabled = false;
            room.roomBtns[i] = pulse.gameObject;
        }
        root.SetActive(true);
        // With one joined game, only the first button is filled and the other two are hidden.
        room.OnShow(null);
        TweenScale highlight = room.roomBtns[0].GetComponent<TweenScale>();
        Assert.True(highlight.enabled);
        Assert.False(room.roomBtns[1].activeSelf);
        Assert.Equal("Table 1", room.roomBtns[0].transform.FindChild("PlayerRoomName_Label").GetComponent<UILabel>().text);
        Assert.True(TestScene.RunUntil(() => !highlight.enabled, 1f));
        Assert.Equal(Vector3.one, room.roomBtns[0].transform.localScale);

        TeenPattiEvents.TriggerPlayerTurnNotifyEvent("c1", true);
        TestScene.Run(0.2f);
        Assert.InRange(room.roomBtns[0].transform.localScale.x, 0.86f, 0.99f);
        // Ending the turn stops the pulse and snaps the scale back to its from value.
        TeenPattiEvents.TriggerPlayerTurnNotifyEvent("c1", false);
        Assert.False(highlight.enabled);
        Assert.Equal(new Vector3(0.85f, 0.85f, 0.85f), room.roomBtns[0].transform.localScale);
        room.OnHide();
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
