/*
 * Tests the achievement popup's text, placement and timed removal, and the fatal dialog's label,
 * reading private fields through Scene.Field.
 */
using Assets.Code.GameLogic.UI.Dialogues;
using UnityEngine;
using Xunit;

namespace Tests
{
public class DialogueTests
{
	[Fact]
	public void PopupShowsTheAchievementAndIsGoneASecondAfterItsSixSeconds()
	{
		Dialogue popup = ArchievementDialogue.Show("name", "description", "sprite");
		Assert.Equal("name", Scene.Field<tk2dTextMesh>(popup, "label").text);
		Assert.Equal("description", Scene.Field<tk2dTextMesh>(popup, "description").text);
		Assert.Equal("sprite", Scene.Field<tk2dSprite>(popup, "sprite").spriteName);
		Assert.Equal(Vector3.one * .5f, popup.transform.localScale);
		Assert.Equal(Vector3.up * 8, popup.transform.localPosition);
		// At 0.02 seconds a frame, 340 frames are 6.8 seconds and 360 are 7.2, so the popup must
		// outlive 6.8 and be gone by 7.2.
		Scene.Frames(340);
		Assert.True(popup);
		Scene.Frames(20);
		Assert.False(popup);
	}

	[Fact]
	public void HeldEscapeClosesThePopupOnceAndItIsGoneASecondLater()
	{
		Dialogue popup = ArchievementDialogue.Show("name", "description", "sprite");
		Engine.Frame();
		Engine.Hold(KeyCode.Escape, true);
		// Escape stays held for 55 frames yet must close the popup once: it still exists after 45
		// frames (0.9 s) and is gone after 55 (1.1 s).
		Scene.Frames(45);
		bool open = popup;
		Scene.Frames(10);
		Engine.Hold(KeyCode.Escape, false);
		Assert.True(open);
		Assert.False(popup);
	}

	[Fact]
	public void FatalDialogShowsItsText()
	{
		Dialogue dialog = Dialogue.ShowFatal("fatal");
		Assert.Equal("fatal", Scene.Field<tk2dTextMesh>(dialog, "label").text);
	}
}
}
