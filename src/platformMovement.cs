/*
 * Drives a rigidbody platform by writing xSpeed and ySpeed into its velocity each FixedUpdate,
 * according to movementMode. Update flips the sign of both speeds every twoWayDelay seconds, so
 * the platform travels back and forth. SwitchOn starts horizontal motion. SwitchOff stops it and
 * sets stop, which eases the platform back toward the position recorded in Start.
 */
using UnityEngine;

[System.SerializableAttribute]
public class platformMovement : MonoBehaviour {
  public movement movementMode;
  public float twoWayDelay;
  float timeAccumulator;
  public float xSpeed;
  public float ySpeed;
  public float maxSpeed;
  public Vector3 initialPos;
  public bool stop;
  public Vector3 vel;
  public platformMovement() {
    movementMode = movement.none;
    xSpeed = 1.0f;
    ySpeed = 1.0f;
    maxSpeed = 10.0f;
    initialPos = new Vector3(0, 0, 0);
    vel = new Vector3(0, 0, 0);
  }

  public virtual void Start() => initialPos = gameObject.transform.position;

  public virtual void Update() {
    if (twoWayDelay > 0 && movement.none != movementMode) {
      // The accumulator resets after each flip, so with twoWayDelay 2 the direction reverses about
      // every 2 seconds; a twoWayDelay of 0 turns reversal off.
      timeAccumulator += Time.deltaTime;
      if (timeAccumulator > twoWayDelay) {
        xSpeed *= -1;
        ySpeed *= -1;
        timeAccumulator = 0;
      }
    }

    if (stop == true) {
      // Lerp with factor deltaTime*2 covers a fraction of the remaining distance each frame, e.g.
      // about 3% at 60 fps, so the approach slows near initialPos.
      gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, initialPos, Time.deltaTime * 2);
      if (gameObject.transform.position == initialPos) stop = false;
    }
  }
  public virtual void SwitchOn() {
    movementMode = movement.horizontal;
    stop = false;
  }
  /// <summary>
  /// Keeps the last observed horizontal speed as a positive xSpeed, e.g. vel.x of -3 gives 3, and
  /// resets ySpeed to 1; a platform that has not moved yet keeps its speeds.
  /// </summary>
  public virtual void SwitchOff() {
    stop = true;
    movementMode = movement.none;
    Vector3 velocity = gameObject.rigidbody.velocity;
    velocity.x = 0;
    gameObject.rigidbody.velocity = velocity;
    if (vel.x != 0 && ySpeed != 0) {
      xSpeed = vel.x;
      if (xSpeed < 0) xSpeed *= -1;
      ySpeed = 1;
      timeAccumulator = 0;
    }
  }

  public virtual void FixedUpdate() {
    // Only horizontal mode records the applied x velocity in vel, which SwitchOff later reads.
    if (movement.horizontal == movementMode && movementMode != movement.none) {
      Vector3 velocity = gameObject.rigidbody.velocity;
      velocity.x = xSpeed;
      gameObject.rigidbody.velocity = velocity;
      vel.x = gameObject.rigidbody.velocity.x;
    } else if (movement.vertical == movementMode) {
      Vector3 velocity = gameObject.rigidbody.velocity;
      velocity.y = ySpeed;
      gameObject.rigidbody.velocity = velocity;
    } else if (movement.diagonal1 == movementMode) {
      Vector3 velocity = gameObject.rigidbody.velocity;
      velocity.x = xSpeed;
      gameObject.rigidbody.velocity = velocity;
      velocity = gameObject.rigidbody.velocity;
      velocity.y = ySpeed;
      gameObject.rigidbody.velocity = velocity;
    } else if (movement.diagonal2 == movementMode) {
      Vector3 velocity = gameObject.rigidbody.velocity;
      // diagonal2 mirrors diagonal1 on the x axis by negating xSpeed.
      velocity.x = -xSpeed;
      gameObject.rigidbody.velocity = velocity;
      velocity = gameObject.rigidbody.velocity;
      velocity.y = ySpeed;
      gameObject.rigidbody.velocity = velocity;
    }
  }
}
