/*
 * Splits each frame's touches by screen half. Lower-half touches move the player, and upper-half
 * touches are read as horizontal swipes and then passed to the weapon. Manage is meant to run once
 * per frame, because a swipe's start position is kept in a field from the frame its touch begins
 * until the frame it ends. TutorialInputManager repeats the same swipe tests as boolean checks,
 * with keyboard keys as alternatives.
 */
using System.Linq;
using UnityEngine;

public class InputManager
{
	Player player;
	Vector2 startingPos;
	Vector2 endPos;
	Vector2 currentSwipe;
	Vector2 normSwipe;
	public InputManager(Player player)
	{
		this.player = player;
	}
	public void Manage()
	{
		// Screen.height / 2 is integer division, so a height of 1081 splits at 540. The touches
		// array is read once here, but the filter runs again each time the query is enumerated
		// (Any, foreach, ToArray).
		var moveTouches = Input.touches.Where(touch => touch.position.y < Screen.height / 2);
		var restTouches = Input.touches.Where(touch => touch.position.y >= Screen.height / 2);
		//moving
		if (moveTouches.Any())
			player.ixtabsCounter = 0;
		foreach (Touch touch in moveTouches)
		{
			// Began and Canceled are not handled, so a lower-half touch affects movement only
			// while stationary, moving or ending.
			switch (touch.phase)
			{
				case TouchPhase.Stationary:
					player.Move();
					break;
				case TouchPhase.Moved:
					{
						// Speed is in pixels per second: a 30 px move over 0.02 s gives 1500,
						// which is then capped at MaxWalkSpeed.
						float speed = touch.deltaPosition.magnitude / touch.deltaTime;
						if (speed < player.MaxWalkSpeed)
							player.Move(speed);
						else
							player.Move(player.MaxWalkSpeed);
						break;
					}
				case TouchPhase.Ended:
					player.StopMoving();
					break;
			}
		}

		//Catching
		foreach (Touch touch in restTouches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					// startingPos is a single field, so when two upper-half touches overlap, the
					// later Began overwrites the start and both swipes are measured from it.
					startingPos = touch.position;
					break;
				case TouchPhase.Ended:
					endPos = touch.position;
					currentSwipe = new Vector2(endPos.x - startingPos.x, endPos.y - startingPos.y);
					normSwipe = currentSwipe;
					normSwipe.Normalize();

					// A left swipe must point within about 26 degrees of horizontal (normalized x
					// below -0.9) and travel more than a quarter of the screen width, e.g. over
					// 270 px on a 1080-wide screen. Any other ended touch falls through to
					// resetting ixtabsCounter.
					if (normSwipe.x < -0.9f && currentSwipe.x < -(Screen.width / 4))
					{
						player.weapon.Reload(0);
						player.ixtabsCounter = 0;
					}
					else if (normSwipe.x > 0.9f && currentSwipe.x > Screen.width / 4)
						player.SwipeRight();
					else player.ixtabsCounter = 0;
					break;
			}
		}
		// The weapon gets every upper-half touch, including ones just used as swipes.
		player.weapon.ManageInput(restTouches.ToArray());
	}
}
public class TutorialInputManager
{
	Vector2 startingPos;
	Vector2 endPos;
	Vector2 currentSwipe;
	Vector2 normSwipe;
	public TutorialInputManager() { }
	/// <summary>
	/// Returns true on the first ended upper-half touch that passes the same left-swipe test as
	/// Manage; otherwise it is true only if R was pressed this frame.
	/// </summary>
	public bool SwipeLeft()
	{
		var moveTouches = Input.touches.Where(touch => touch.position.y < Screen.height / 2);
		var restTouches = Input.touches.Where(touch => touch.position.y >= Screen.height / 2);

		//Catching
		foreach (Touch touch in restTouches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					startingPos = touch.position;
					break;
				case TouchPhase.Ended:
					endPos = touch.position;
					currentSwipe = new Vector2(endPos.x - startingPos.x, endPos.y - startingPos.y);
					normSwipe = currentSwipe;
					normSwipe.Normalize();

					if (normSwipe.x < -0.9f && currentSwipe.x < -(Screen.width / 4))
						return true;
					break;
			}
		}
		return Input.GetKeyDown(KeyCode.R);
	}

	/// <summary>
	/// Mirror of SwipeLeft for rightward swipes, with H as the key fallback.
	/// </summary>
	public bool SwipeRight()
	{
		var moveTouches = Input.touches.Where(touch => touch.position.y < Screen.height / 2);
		var restTouches = Input.touches.Where(touch => touch.position.y >= Screen.height / 2);
		
		//Catching
		foreach (Touch touch in restTouches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					startingPos = touch.position;
					break;
				case TouchPhase.Ended:
					endPos = touch.position;
					currentSwipe = new Vector2(endPos.x - startingPos.x, endPos.y - startingPos.y);
					normSwipe = currentSwipe;
					normSwipe.Normalize();
					if (normSwipe.x > 0.9f && currentSwipe.x > Screen.width / 4)
						return true;
					break;
			}
		}
		return Input.GetKeyDown(KeyCode.H);
	}
	/// <summary>
	/// True if any touch began anywhere on screen, or any key went down, this frame.
	/// </summary>
	public bool HasPressed()
	{
		var restTouches = Input.touches.Where(touch => touch.phase == TouchPhase.Began);
		return restTouches.Any() || Input.anyKeyDown;
	}
}
