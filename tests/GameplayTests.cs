/*
 * Plays rounds through scripted touch, move, release and wait commands, then checks the ball
 * count, the game state, the camera and the score. Throw(525, 280) hits every glove for 10 points
 * and completes a level, while Throw(400, 240) is a miss. Each round starts with five balls, so
 * one hit plus four misses ends the round.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : PlayTest
{
	[Fact]
	public void PlayStartsARound()
	{
		// Set to a nonzero value so that the zero checked below shows the round reset it.
		Stats.Score = 40;
		StartRound();

		Assert.Equal(0, Stats.Score);
		Assert.Equal("Level1", GameHandler.Instance.GameManager.m_loadedLevel.name);
		Assert.Equal(5, GameHandler.Instance.BallSpawner.GetBallCount());
		Assert.True(Shown("ButtonPause"));
		Assert.Equal(0.4f, TheGame.m_musicSound.volume);
		Assert.Equal(Game.eGameState.GS_IDLE, TheGame.CurrentState.GetStateID());
	}

	[Fact]
	public void PickingTakesABallOnlyInsideTheInclusiveTapArea()
	{
		StartRound();
		// A touch at x 399 leaves all five balls. A touch at x 400 takes one, so the edge of the
		// tap area lies between these two values.
		Run("touch 399 280", "wait 0.3");
		Assert.Equal(5, GameHandler.Instance.BallSpawner.GetBallCount());

		Run("release", "touch 400 320", "wait 0.3");
		Assert.Equal(4, GameHandler.Instance.BallSpawner.GetBallCount());

		Run("release", "wait 0.1");
		// Releasing without a drag returns the ball to the spawner. The check below also requires
		// every ball to be visible and kinematic again.
		Assert.Equal(5, GameHandler.Instance.BallSpawner.GetBallCount());
		Assert.Null(TheGame.m_pickedBall.m_ball);
		Assert.True(Object.FindObjectsOfType<Ball>().All(b => b.renderer.enabled && b.rigidbody.isKinematic));
	}

	[Fact]
	public void DraggingAimsTheTargetAndTheArcWithinTheTapArea()
	{
		StartRound();
		Run("touch 525 280", "wait 1.5");
		Assert.Equal(Game.eGameState.GS_PICKED, TheGame.CurrentState.GetStateID());

		// The aimed target must land on this point, and the last point of the arc must sit on the
		// target.
		Run("move 601.9 298.8", "wait 0.5");
		AssertNear(new Vector3(-3.1f, 4f, -17), TheGame.m_target.position);
		Assert.True(TheGame.m_lineRenderer.gameObject.activeSelf);
		AssertNear(TheGame.m_target.position, TheGame.m_lineRenderer.m_positions.Last());

		// A pointer far off screen still gives a bounded target, so the aim is clamped rather than
		// following the pointer.
		Run("move 2000 -50", "wait 0.2");
		AssertNear(new Vector3(-4.1f, 1.5f, -17), TheGame.m_target.position);
	}

	[Fact]
	public void ReleasingThrowsTheBallAndTheCameraFollowsIt()
	{
		StartRound();
		Vector3 cameraStart = Camera.main.transform.position;
		Run("touch 525 280", "wait 1.5", "move 525 280", "wait 0.5");
		Ball ball = TheGame.m_pickedBall.m_ball;
		Run("release", "wait 0.2");

		Assert.Equal(Game.eGameState.GS_THROW, TheGame.CurrentState.GetStateID());
		Assert.True(ball.rigidbody.velocity.magnitude > 1);
		Assert.True(ball.GetComponent<TrailRenderer>().enabled);
		// During flight the camera moves more than one unit toward negative z.
		Assert.True(Camera.main.transform.position.z < cameraStart.z - 1);

		Run("wait 2.5");
		// Unity's overloaded equality makes a destroyed ball compare equal to null. This is how
		// the check confirms the thrown ball was removed once the throw settled.
		Assert.True(ball == null);
		Assert.Equal(Game.eGameState.GS_IDLE, TheGame.CurrentState.GetStateID());
		AssertNear(cameraStart, Camera.main.transform.position);
	}

	[Fact]
	public void HittingEveryGloveCompletesTheLevel()
	{
		StartRound();
		Throw(525, 280);

		Assert.Equal(10, Stats.Score);
		Assert.Equal(1, Stats.LevelNo);
		Assert.Equal("Level2", GameHandler.Instance.GameManager.m_loadedLevel.name);
		Assert.True(Shown("GloveHitEffect"));
		// The gloves of the newly loaded level start unhit.
		Assert.True(Object.FindObjectsOfType<Glove>().All(g => !g.m_hit));
	}

	[Fact]
	public void AGloveScoresOnceAndItsSoundFollowsTheSetting()
	{
		StartRound();
		Stats.Sfx = false;
		Glove[] gloves = Object.FindObjectsOfType<Glove>();
		GameHandler.Instance.GameManager.GloveWasHit(gloves[0]);
		// A second hit on the same glove must not add to the 10 points. With Sfx off, the glove
		// plays no sound.
		GameHandler.Instance.GameManager.GloveWasHit(gloves[0]);
		Assert.Equal(10, Stats.Score);
		Assert.False(gloves[0].audio.isPlaying);

		Run("wait 1.5");
		Stats.Sfx = true;
		Glove glove = Object.FindObjectsOfType<Glove>()[0];
		GameHandler.Instance.GameManager.GloveWasHit(glove);
		Assert.True(glove.audio.isPlaying);
		// These hits alone leave the level incomplete.
		Assert.False(GameHandler.Instance.GameManager.m_loadedLevel.m_levelComplete);
	}

	[Fact]
	public void LevelsLoopToTheHardStartPastTheLast()
	{
		// Only the first level gets a timing from this list. The next level's timer of 10 comes
		// from elsewhere.
		AdsInterface.SharedInstance().m_levelTimings = new List<int> { 20 };
		StartRound();
		Assert.Equal(20, Stats.Timer);
		GameManager manager = GameHandler.Instance.GameManager;
		manager.LevelComplete();
		Assert.Equal(10, Stats.Timer);
		manager.LevelComplete();
		Assert.Equal(2, Stats.LevelNo);
		manager.LevelComplete();
		// The third completion passes the last level. Play wraps to the hard start index, which
		// loads Level2, and after a frame only one Level object remains.
		Assert.Equal(manager.m_hardLevelStartIndex, Stats.LevelNo);
		Run("wait 0.1");
		Assert.Equal("Level2", manager.m_loadedLevel.name);
		Assert.Single(Object.FindObjectsOfType<Level>());
	}

	[Fact]
	public void TheRoundEndsWhenTheBallsRunOut()
	{
		// A stored best of 5 is below the round's 10, so the game over page must record a new
		// best.
		Stats.HighestScore = 5;
		StartRound();
		Throw(525, 280);
		for (int i = 0; i < 4; ++i)
			Throw(400, 240);
		Run("wait 0.5");

		Assert.True(Shown("ButtonPlayAgain"));
		Assert.Equal("10", Text("Score"));
		Assert.Equal("10", Text("Best"));
		Assert.Equal(10, Stats.HighestScore);
		Assert.True(Shown("New"));
		Assert.Equal(1, Stats.GamesPlayed);
		Assert.Null(GameHandler.Instance.GameManager.m_loadedLevel);
		AssertNear(TheGame.m_CamPos.transform.position, Camera.main.transform.position);
		Assert.False(TheGame.InGame);
	}

	[Fact]
	public void MedalsNeedAScoreAboveEachThreshold()
	{
		// Each pair is a score and its expected medal count. The pairs 5 and 6 give 0 and 1
		// medals, 35 and 36 give 2 and 3, and 16 gives 2.
		int[,] cases = { { 5, 0 }, { 6, 1 }, { 16, 2 }, { 35, 2 }, { 36, 3 } };
		for (int i = 0; i < cases.GetLength(0); ++i)
		{
			Stats.Score = cases[i, 0];
			GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_GAME_OVER);
			Run("wait 0.1");
			Assert.Equal(cases[i, 1], Stats.GameMedals);
			// A medal counts as earned when its sprite's red channel is 1.
			Assert.Equal(cases[i, 1], Enumerable.Range(1, 3).Count(m => GameObject.Find("Medal" + m).GetComponent<UISprite>().color.r == 1));
			Run("click GameOver OnHomePressed");
		}
		Stats.Score = 1;
		GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_GAME_OVER);
		Run("wait 0.1");
		// After the loop the best is 36, left by the last case, so a score of 1 neither shows New
		// nor changes Best.
		Assert.False(Shown("New"));
		Assert.Equal("36", Text("Best"));
	}

	[Fact]
	public void TutorialHintsLeadUntilTheFirstHit()
	{
		StartRound();
		Assert.True(Shown("HintTap"));
		// A missed throw hides the tap hint while the ball is in flight. The hint comes back once
		// the throw settles.
		Run("touch 525 280", "wait 1.5", "move 400 240", "wait 0.5", "release", "wait 0.1");
		Assert.False(Shown("HintTap"));

		Run("wait 2.5");
		Assert.True(Shown("HintTap"));
		Throw(525, 280);
		// Only a hit shows the well-done hint and marks the tutorial as played. The hint is gone
		// again after three seconds.
		Assert.True(Shown("HintWellDone"));
		Assert.True(Stats.TutorialPlayed);
		Run("wait 3");
		Assert.False(Shown("HintWellDone"));
	}

	[Fact]
	public void TryAgainShowsWhenARoundEndsBeforeTheTutorialIsPlayed()
	{
		StartRound();
		for (int i = 0; i < 5; ++i)
			Throw(400, 240);
		// Running out of balls without a hit swaps the tap hint for the try-again hint.
		Assert.True(Shown("HintTryAgain"));
		Assert.False(Shown("HintTap"));
	}
}
