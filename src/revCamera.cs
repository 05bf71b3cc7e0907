/*
 * Moves a 2D orthographic camera after the player, or after a scout object while scouting, and
 * keeps its view inside the world box read from the game controller's corner targets. Start
 * measures the screen edges as offsets from the camera, picks a standard or widescreen aspect and
 * applies the starting zoom. Each Update eases zoom toward desiredZoom and re-applies zoom and
 * edge offsets when they change. A Follow method then sets desiredPos, and MoveCamera moves the
 * transform toward it. Zoom scales the orthographic size, the cursor and the edge objects
 * together, and other scripts read the edges through IsOnscreen and the getters.
 */
using System;

using UnityEngine;


[Serializable]
public class revCamera : MonoBehaviour {
	public Camera cam;
	public bool debugBehavior;
	public float speedx;
	public float speedy;
	/// <summary>
	/// True between EnableFollowScout and DisableFollowScout; DoFollow then tracks scoutTarget
	/// instead of target, and player input stays paused.
	/// </summary>
	private bool followingScout;
	private GameObject target;
	public Vector2 targetOffset;
	private GameObject scoutTarget;
	public Vector2 scoutTargetOffset;
	public bool useHints;
	public Vector2 hintOffset;
	/// <summary>
	/// World-space point the camera centre heads for; the Follow methods write it and MoveCamera
	/// reads it.
	/// </summary>
	private Vector2 desiredPos;
	public bool canRatchet;
	/// <summary>
	/// While true and canRatchet is set, FollowPlayerX moves desiredPos.x only when the player is
	/// right of the camera. It is cleared while scouting and set again by ResumeOnPlayer.
	/// </summary>
	private bool isRatcheting;
	/// <summary>
	/// World box from the controller's TopLeftTarget (minX, maxY) and BottomRightTarget (maxX,
	/// minY); the view is clamped to stay inside it.
	/// </summary>
	private float maxY;
	private float minY;
	private float maxX;
	private float minX;
	public float minDistX;
	public float minDistY;
	public float minDistToResume;
	public GameObject screenLeftObj;
	/// <summary>
	/// Screen edge offsets from the camera centre in world units, with left and bottom negative;
	/// SetupAspect recomputes them whenever zoom or aspect is applied.
	/// </summary>
	private float screenLeft;
	/// <summary>
	/// Edge offsets at zoom 100 for each aspect; SetupAspect divides them by zoom/100.
	/// </summary>
	private float screenLeftDefault;
	private float screenLeftDefaultWS;
	public GameObject screenRightObj;
	private float screenRight;
	private float screenRightDefault;
	private float screenRightDefaultWS;
	public GameObject screenTopObj;
	private float screenTop;
	private float screenTopDefault;
	private float screenTopDefaultWS;
	public GameObject screenBottomObj;
	private float screenBottom;
	private float screenBottomDefault;
	private float screenBottomDefaultWS;
	public string zoomInputAxisName;
	public string joyZoomInputAxisName;
	private float zoomInput;
	public float zoom;
	public float desiredZoom;
	/// <summary>
	/// Zoom last applied by SetupZoom; it starts at 0, so with zoomMin above 0 the first SetupZoom
	/// call always applies.
	/// </summary>
	private float storedZoom;
	public float zoomMax;
	public float zoomMin;
	/// <summary>
	/// Velocity state that Mathf.SmoothDamp carries across frames in MoveCamera; only its x is
	/// used.
	/// </summary>
	private Vector2 vel;
	/// <summary>
	/// Aspect last applied by SetupAspect; Update re-applies the layout while aspect differs from
	/// it.
	/// </summary>
	private ARMODE storedAspect;
	private float screenAspect;
	private ARMODE aspect;
	public GameObject cursor;
	public Vector3 cursorScaleStart;
	[NonSerialized]
	public static revCamera _instance;

	public revCamera() {
		this.speedx = 100f;
		this.speedy = 100f;
		this.minDistX = 10f;
		this.minDistY = 10f;
		this.minDistToResume = 10f;
		this.screenLeftDefault = -13.5f;
		this.screenLeftDefaultWS = -18f;
		this.screenRightDefault = 13.5f;
		this.screenRightDefaultWS = 18f;
		this.screenTopDefault = 10f;
		this.screenTopDefaultWS = 10f;
		this.screenBottomDefault = -10f;
		this.screenBottomDefaultWS = -10f;
		this.zoomInputAxisName = "Zoom";
		this.joyZoomInputAxisName = "Joy Zoom";
		this.zoom = 100;
		this.desiredZoom = 100;
		this.zoomMax = 200;
		this.zoomMin = 50;
		this.aspect = ARMODE.STANDARD;
		cursorScaleStart = Vector3.one;
	}

	public virtual void Awake() {
		// Awake runs before any Start, so other scripts' Start can already reach the camera
		// through Get.
		_instance = this;
		if (cursor)
        	cursorScaleStart = cursor.transform.localScale;
	}

	public virtual void Start() {
		if (debugBehavior)
			print(gameObject.name + "revCamera.Start(): executing");
        
        // Full screen uses the display's ratio, while a window counts as 16:9 and so as
        // widescreen. A 4:3 display gives 1.333 and STANDARD; 16:10 gives 1.6 and WIDESCREEN.
        if (Screen.fullScreen)
            screenAspect = Screen.currentResolution.width /(Screen.currentResolution.height*1.0f);
        else
            screenAspect = 16f/9f;
        
        if (screenAspect <= 1.34f)
        	aspect = ARMODE.STANDARD;
        else
        	aspect = ARMODE.WIDESCREEN;
        	
		if (gameController.Get()) {
			minX = gameController.Get().TopLeftTarget.transform.position.x;
			maxY = gameController.Get().TopLeftTarget.transform.position.y;
			minY = gameController.Get().BottomRightTarget.transform.position.y;
			maxX = gameController.Get().BottomRightTarget.transform.position.x;
		} else {
			print(gameObject.name + "revCamera.Start(): WARNING: did not find gamecontroller, using default world boundaries");
			minX = 0;
			maxY = 30;
			minY = 0;
			maxX = 45;
		}
		zoomInput = 0;
		// These offsets come from the edge objects as placed in the scene. With zoomMin above 0,
		// SetupZoom below then moves each present edge object to its default offset for the aspect
		// and reads it back.
		if (!screenLeftObj) {
			print(gameObject.name + "revCamera.Start(): WARNING: did not find screen boundary left, using defaults.");
			screenLeft = screenLeftDefault;
		} else
			screenLeft = screenLeftObj.transform.position.x - gameObject.transform.position.x;
		if (!screenRightObj) {
			print(gameObject.name + "revCamera.Start(): WARNING: did not find screen boundary right, using defaults.");
			screenRight = screenRightDefault;
		} else
			screenRight = screenRightObj.transform.position.x - gameObject.transform.position.x;
		if (!screenTopObj) {
			print(gameObject.name + "revCamera.Start(): WARNING: did not find screen boundary top, using defaults.");
			screenTop = screenTopDefault;
		} else
			screenTop = screenTopObj.transform.position.y - gameObject.transform.position.y;
		if (!screenBottomObj) {
			print(gameObject.name + "revCamera.Start(): WARNING: did not find screen boundary bottom, using defaults.");
			screenBottom = screenBottomDefault;
		} else
			screenBottom = screenBottomObj.transform.position.y - gameObject.transform.position.y;
		FindTarget();
		if (canRatchet)
			isRatcheting = true;
		else
			isRatcheting = false;
		// Clamped here so the zoom field itself stays in range, not just the value SetupZoom
		// applies.
		if (zoom > zoomMax)
			zoom = zoomMax;
		if (zoom < zoomMin)
			zoom = zoomMin;
		SetupZoom(zoom);
		// Only sets desiredPos; the camera first moves when MoveCamera runs from Update.
		FollowPlayer();
	}

	public virtual void FindTarget() {
		// Fills only an empty target: first the controller's player, and failing a controller, the
		// first object tagged Player.
		if (!target) {
			if (debugBehavior)
				print(gameObject.name + "revCamera.Start(): WARNING: target not set, defaulting to player.");

			if (gameController.Get()) {
				target = gameController.player;
			} else {
				if (debugBehavior)
					print(gameObject.name + "revCamera.Start(): WARNING: gamecontroller not found. attempting to Find() player.");

				target = GameObject.FindWithTag("Player");

				if (!target)
					print(gameObject.name + "revCamera.Start(): ERROR: could not find player. the camera does not have a target");
			}
		}
	}

	public static revCamera Get() {
		// Unity's overloaded check also makes a destroyed camera return null.
		if (!_instance)
			 return null;
		else
			 return _instance;
	}

	public virtual void SetupZoom(float z) {
		if (z > zoomMax)
			z = zoomMax;
		if (z < zoomMin)
			z = zoomMin;
		// If the zoom is the one last applied, nothing is redone, including the aspect layout.
		if (storedZoom == z)
			return;
		storedZoom = z;
		// Example: z 200 gives newZoom 2, orthographic size 5 and a cursor at half its start
		// scale; z 50 gives size 20 and double scale.
		var newZoom = z / 100.0f;
		// Runs after storedZoom is updated, because SetupAspect takes its zoom from storedZoom.
		SetupAspect(aspect);
		if (cam)
			cam.orthographicSize = 10.0f / newZoom;
		if (cursor)
			cursor.transform.localScale = cursorScaleStart /  newZoom;
	}

	public virtual void SetupAspect(ARMODE mode) {
		// Each present edge object moves to the camera position plus its default offset divided by
		// zoom/100, and the offset is read back. Example: at zoom 200 the left edge sits 6.75 left
		// of the camera in STANDARD and 9 in WIDESCREEN. An edge without an object keeps its old
		// offset.
		var newZoom = storedZoom / 100.0f;
		if (mode == ARMODE.STANDARD) {
			if (screenBottomObj) {
				var pos = screenBottomObj.transform.position;
				pos.y = gameObject.transform.position.y + (screenBottomDefault/newZoom);
				screenBottomObj.transform.position = pos;
				screenBottom = screenBottomObj.transform.position.y - gameObject.transform.position.y;
			}
			if (screenTopObj) {
				var pos = screenTopObj.transform.position;
				pos.y = gameObject.transform.position.y + (screenTopDefault/newZoom);
				screenTopObj.transform.position = pos;
				screenTop = screenTopObj.transform.position.y - gameObject.transform.position.y;
			}
			if (screenRightObj) {
				var pos = screenRightObj.transform.position;
				pos.x = gameObject.transform.position.x + (screenRightDefault/newZoom);
				screenRightObj.transform.position = pos;
				screenRight = screenRightObj.transform.position.x - gameObject.transform.position.x;
			}
			if (screenLeftObj) {
				var pos = screenLeftObj.transform.position;
				pos.x = gameObject.transform.position.x + (screenLeftDefault/newZoom);
				screenLeftObj.transform.position = pos;
				screenLeft = screenLeftObj.transform.position.x - gameObject.transform.position.x;
			}
		} else if (mode == ARMODE.WIDESCREEN) {
			if (screenBottomObj) {
				var pos = screenBottomObj.transform.position;
				pos.y = gameObject.transform.position.y + (screenBottomDefaultWS/newZoom);
				screenBottomObj.transform.position = pos;
				screenBottom = screenBottomObj.transform.position.y - gameObject.transform.position.y;
			}
			if (screenTopObj) {
				var pos = screenTopObj.transform.position;
				pos.y = gameObject.transform.position.y + (screenTopDefaultWS/newZoom);
				screenTopObj.transform.position = pos;
				screenTop = screenTopObj.transform.position.y - gameObject.transform.position.y;
			}
			if (screenRightObj) {
				var pos = screenRightObj.transform.position;
				pos.x = gameObject.transform.position.x + (screenRightDefaultWS/newZoom);
				screenRightObj.transform.position = pos;
				screenRight = screenRightObj.transform.position.x - gameObject.transform.position.x;
			}
			if (screenLeftObj) {
				var pos = screenLeftObj.transform.position;
				pos.x = gameObject.transform.position.x + (screenLeftDefaultWS/newZoom);
				screenLeftObj.transform.position = pos;
				screenLeft = screenLeftObj.transform.position.x - gameObject.transform.position.x;
			}
		}
		if (storedAspect != mode)
			storedAspect = mode;
	}

	public virtual void FixedUpdate() {
		// Keeps retrying each physics step while there is no target, e.g. before the player
		// exists.
		if (!target)
			FindTarget();
	}

	public virtual void Update() {
		// Zoom input steps zoom by 1 per frame and drags desiredZoom along, so the easing below
		// does not pull zoom back.
		if (0 < zoomInput) {
			if (zoom < zoomMax - 1.0f)
				zoom++;
			else
				zoom = zoomMax;
			desiredZoom = zoom;
		} else if (0 > zoomInput) {
			if (zoom > zoomMin + 1.0f)
				zoom--;
			else
				zoom = zoomMin;
			desiredZoom = zoom;
		}
		// A pending aspect change takes this frame, and zoom easing resumes on the next one.
		if (aspect != storedAspect)
			SetupAspect(aspect);
		else {
			if (desiredZoom != zoom) {
				if (desiredZoom > zoomMax)
					desiredZoom = zoomMax;
				if (desiredZoom < zoomMin)
					desiredZoom = zoomMin;
				// Zoom moves 1 unit per frame toward desiredZoom. It snaps to desiredZoom when
				// within 1 of it.
				if (zoom < desiredZoom) {
					if (zoom < desiredZoom - 1.0f)
						zoom++;
					else
						zoom = desiredZoom;
				} else {
					if (zoom > desiredZoom + 1.0f)
						zoom--;
					else
						zoom = desiredZoom;
				}
			}
			// Applies each stepped zoom, which resizes the view and moves the edges.
			if (zoom != storedZoom) {
				if (zoom > zoomMax)
					zoom = zoomMax;
				if (zoom < zoomMin)
					zoom = zoomMin;
				SetupZoom(zoom);
			}
		}
		// Following runs on every frame, including frames spent on aspect or zoom.
		DoFollow();
	}

	public virtual void DoFollow() {
		if (followingScout) {
			FollowScout();
		} else {
			FollowPlayer();
		}
		MoveCamera();
	}

	public virtual void EnableFollowScout(GameObject obj) {
		// Returning when already scouting means input is paused only once per scout.
		if (followingScout)
			return;
		if (debugBehavior)
			print(gameObject.name + "revCamera.EnableFollowScout(): executing with " + obj.name + " as param.");
		followingScout = true;
		// Ratcheting is turned off so the camera can move left toward the scout; FollowPlayer
		// turns it back on later.
		if (canRatchet && isRatcheting)
			isRatcheting = false;
		if (scoutTarget != obj)
			scoutTarget = obj;
		if (!target) {
			print(gameObject.name + "revCamera.EnableFollowScout():  WARNING: target not found.");
		} else if (!target.GetComponent(typeof(TBWCharacterInput))) {
			print(gameObject.name + "revCamera.EnableFollowScout():  WARNING: target does not have a TBWCharacterInput script attached. Input can not be halted.");
		} else {
			((TBWCharacterInput)target.GetComponent(typeof(TBWCharacterInput))).PauseInput();
		}
	}

	/// <summary>
	/// Ratcheting is not restored here; FollowPlayer resumes it once the camera is near the player
	/// again.
	/// </summary>
	public virtual void DisableFollowScout() {
		if (!followingScout)
			return;
		if (debugBehavior)
			print(gameObject.name + "revCamera.DisableFollowScout(): executing");
		followingScout = false;
		if (!target) {
			print(gameObject.name + "revCamera.DisableFollowScout():  WARNING: target not found.");
		} else if (!target.GetComponent(typeof(TBWCharacterInput))) {
			print(gameObject.name + "revCamera.DisableFollowScout():  WARNING: target does not have a TBWCharacterInput script attached. Input can not be resumed.");
		} else {
			((TBWCharacterInput)target.GetComponent(typeof(TBWCharacterInput))).ResumeInput();
		}
	}

	public virtual void MoveCamera() {
		float dx = 0f;
		float dy = 0f;
		float speedX = 0f;
		float speedY = 0f;
		// Hints are added to desiredPos for this move only and taken off again at the end, as the
		// Follow methods leave desiredPos as it was while ratcheting back or with no target.
		if (useHints) {
			desiredPos.x += hintOffset.x;
			desiredPos.y += hintOffset.y;
		}
		// dx and dy end up as absolute distances from the camera to the goal point, or 0 when
		// equal.
		if (gameObject.transform.position.x > desiredPos.x) {
			dx = gameObject.transform.position.x - desiredPos.x;
		} else if (gameObject.transform.position.x < desiredPos.x) {
			dx = desiredPos.x - gameObject.transform.position.x;
		}
		if (gameObject.transform.position.y > desiredPos.y) {
			dy = gameObject.transform.position.y - desiredPos.y;
		} else if (gameObject.transform.position.y < desiredPos.y) {
			dy = desiredPos.y - gameObject.transform.position.y;
		}
		// Within minDistX the camera snaps onto desiredPos.x. Farther away, speedX is picked by
		// distance band: under 8 gives half of speedx, 8 to 16 gives speedx, 16 to 32 gives
		// double, and 32 or more gives speedx.
		if (dx < minDistX) {
			var pos = gameObject.transform.position;
			pos.x = desiredPos.x;
			gameObject.transform.position = pos;
		} else {
			if (dx >= 0 && 8 > dx) {
				speedX = speedx / 2.0f;
			} else if (8 <= dx && 16 > dx) {
				speedX = speedx;
			} else if (16 <= dx && 32 > dx) {
				speedX = speedx * 2;
			} else {
				speedX = speedx;
			}
			var pos = gameObject.transform.position;
			// Mathf.Lerp clamps its t to 0..1, so any speedX of 1 or more puts x straight on
			// desiredPos.x, as every band does with the default speedx of 100.
			pos.x = Mathf.Lerp(gameObject.transform.position.x, desiredPos.x, speedX);
			gameObject.transform.position = pos;
		}
		if (dy < minDistY) {
			var pos = gameObject.transform.position;
			pos.y = desiredPos.y;
			gameObject.transform.position = pos;
		} else {
			// Same bands as x; e.g. speedy 100 with dy 20 gives speedY 200 and a smoothTime of
			// 0.005 seconds.
			if (dy >= 0 && 8 > dy) {
				speedY = speedy / 2.0f;
			} else if (8 <= dy && 16 > dy) {
				speedY = speedy;
			} else if (16 <= dy && 32 > dy) {
				speedY = speedy * 2.0f;
			} else {
				speedY = speedy;
			}
			// SmoothDamp keeps its velocity in vel.x across frames. Its smoothTime is the inverse
			// of speedY, so a bigger band value moves faster here, as on x.
			var pos = gameObject.transform.position;
			pos.y = Mathf.SmoothDamp(gameObject.transform.position.y, desiredPos.y, ref vel.x, 1.0f / speedY);
			gameObject.transform.position = pos;
		}
		if (useHints) {
			desiredPos.x -= hintOffset.x;
			desiredPos.y -= hintOffset.y;
		}
	}

	public virtual void FollowScout() {
        // A lost scout ends scouting, which also resumes player input; desiredPos keeps its last
        // value for this frame.
        if (!scoutTarget) {
            print(gameObject.name +
                "revCamera.FollowScout(): ERROR: Scout not found.");
            DisableFollowScout();
        } else {
            FollowScoutX();
            FollowScoutY();
        }
    }

	public virtual void FollowScoutX() {
		// Both branches only clear isRatcheting, so the scout can be followed in either direction.
		if (!canRatchet) {
			if (isRatcheting)
				isRatcheting = false;
		} else {
			if (isRatcheting)
				isRatcheting = false;
		}
        // Clamping the centre keeps the view inside the world box; with minX 0 and screenLeft
        // -13.5, the centre can't go below 13.5.
        if (scoutTarget.transform.position.x + scoutTargetOffset.x < (minX - screenLeft)) {
            desiredPos.x = minX - screenLeft;
        } else if (scoutTarget.transform.position.x + scoutTargetOffset.x > (maxX - screenRight)) {
            desiredPos.x = maxX - screenRight;
        } else {
            desiredPos.x = scoutTarget.transform.position.x + scoutTargetOffset.x;
        }
	}

	public virtual void FollowScoutY() {
        // Unlike FollowPlayerY, this bounds test adds hintOffset.y, and a point exactly at the top
        // limit is clamped.
        if (scoutTarget.transform.position.y + scoutTargetOffset.y + hintOffset.y < (minY - screenBottom)) {
            desiredPos.y = minY - screenBottom;
		} else if (((scoutTarget.transform.position.y + scoutTargetOffset.y) + hintOffset.y) >= (maxY - screenTop)) {
			desiredPos.y = maxY - screenTop;
        } else {
            desiredPos.y = scoutTarget.transform.position.y + scoutTargetOffset.y;
        }
	}

	public virtual void FollowPlayer() {
		if (!target)
			return;
		// After scouting ends, ratcheting comes back only once the camera is within
		// minDistToResume on x of the player (with targetOffset).
		if (canRatchet && !isRatcheting) {
			float dx = 0f;
			if (gameObject.transform.position.x > target.transform.position.x + targetOffset.x) {
				dx = gameObject.transform.position.x - (target.transform.position.x + targetOffset.x);
			} else if (gameObject.transform.position.x < target.transform.position.x + targetOffset.x) {
				dx = target.transform.position.x + targetOffset.x - gameObject.transform.position.x;
			}
			if (!(dx > minDistToResume))
				ResumeOnPlayer();
		}
		FollowPlayerX();
		FollowPlayerY();
	}

	public virtual void ResumeOnPlayer() {
		// Called from FollowPlayer once the camera is back within minDistToResume of the player on
		// x.
		isRatcheting = true;
		if (!target)
			print(gameObject.name + "revCamera.DisableFollowScout():  WARNING: target not found.");
	}
	public virtual void FollowPlayerX() {
		if (!canRatchet) {
			if (isRatcheting)
				isRatcheting = false;
			if (target.transform.position.x + targetOffset.x < (minX - screenLeft)) {
				desiredPos.x = minX - screenLeft;
			} else if (target.transform.position.x + targetOffset.x > (maxX - screenRight)) {
				desiredPos.x = maxX - screenRight;
			} else {
				desiredPos.x = target.transform.position.x + targetOffset.x;
			}
		} else {
			// Example: with the camera at 20 and the player at 18, desiredPos.x is left as it was;
			// with the player at 25 and targetOffset.x 0, it becomes 25 within the clamp.
			if (isRatcheting) {
				if (target.transform.position.x > gameObject.transform.position.x) {
					if (target.transform.position.x + targetOffset.x < (minX - screenLeft)) {
						desiredPos.x = minX - screenLeft;
					} else if (target.transform.position.x + targetOffset.x > (maxX - screenRight)) {
						desiredPos.x = maxX - screenRight;
					} else {
						desiredPos.x = target.transform.position.x + targetOffset.x;
					}
				}
			} else {
				// Ratcheting is enabled but not yet resumed after scouting, so the camera follows
				// both ways until FollowPlayer resumes it.
				if (target.transform.position.x + targetOffset.x < (minX - screenLeft)) {
					desiredPos.x = minX - screenLeft;
				} else if (target.transform.position.x + targetOffset.x > (maxX - screenRight)) {
					desiredPos.x = maxX - screenRight;
				} else {
					desiredPos.x = target.transform.position.x + targetOffset.x;
				}
			}
		}
	}

	public virtual void FollowPlayerY() {
		// y is followed both ways without ratcheting and is clamped to the world box as x is.
		if (target.transform.position.y + targetOffset.y < (minY - screenBottom)) {
			desiredPos.y = minY - screenBottom;
		} else if (target.transform.position.y + targetOffset.y > (maxY - screenTop)) {
			desiredPos.y = maxY - screenTop;
		} else {
			desiredPos.y = target.transform.position.y + targetOffset.y;
		}
	}

	/// <summary>
	/// Compares obj's world position with the edge objects' current positions. A missing edge
	/// object skips that side, so with none the answer is true, and a point exactly on an edge
	/// counts as onscreen.
	/// </summary>
	public virtual bool IsOnscreen(GameObject obj) {
		if (screenBottomObj) {
			if (obj.transform.position.y < screenBottomObj.transform.position.y) {
				if (debugBehavior)
					Debug.Log(obj.name + ".hideOffCamera.IsOnscreen(): object is off bottom of screen");
				return false;
			}
		}
		if (screenLeftObj) {
			if (obj.transform.position.x < screenLeftObj.transform.position.x) {
				if (debugBehavior)
					Debug.Log(obj.name + ".hideOffCamera.IsOnscreen(): object is off left of screen");
				return false;
			}
		}
		if (screenRightObj) {
			if (obj.transform.position.x > screenRightObj.transform.position.x) {
				if (debugBehavior)
					Debug.Log(obj.name + ".hideOffCamera.IsOnscreen(): object is off right of screen");
				return false;
			}
		}
		if (screenTopObj) {
			if (obj.transform.position.y > screenTopObj.transform.position.y) {
				if (debugBehavior)
					Debug.Log(obj.name + ".hideOffCamera.IsOnscreen(): object is off top of screen");
				return false;
			}
		}
		return true;
	}

	public virtual Vector3 GetPosition() {
		return gameObject.transform.position;
	}

	/// <summary>
	/// The getters return offsets from the camera centre, not world positions.
	/// </summary>
	public virtual float GetScreenLeft() {
		return screenLeft;
	}

	public virtual float GetScreenRight() {
		return screenRight;
	}

	public virtual float GetScreenTop() {
		return screenTop;
	}

	public virtual float GetScreenBottom() {
		return screenBottom;
	}

	/// <summary>
	/// Only sets the goal; Update clamps it and steps zoom 1 per frame toward it.
	/// </summary>
	public virtual void StartZoom(float z) {
		desiredZoom = z;
	}
}
