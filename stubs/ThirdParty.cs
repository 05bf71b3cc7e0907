// Stand-ins for small third-party plug-ins:
// - cInput: named buttons and axes, read from the engine stand-in's input state by the same names;
// - ProMouse: the mouse position in screen coordinates, settable;
// - RaycastCharacterController: the character controller the player may carry (members the scripts use);
// - AdvancedMovieTexture: a movie player on the camera (pause only);
// - Scripting.SendEvent: hands a named event to the object's scripts.
using UnityEngine;

public static class cInput
{
    public static bool GetButton(string name) { return Input.GetButton(name); }
    public static bool GetButtonDown(string name) { return Input.Down(name); }
    public static bool GetButtonUp(string name) { return Input.Up(name); }
    public static float GetAxis(string name) { return Input.GetAxis(name); }
    // Key bindings are not kept here, so there is nothing to calibrate or reset.
    public static void Calibrate() { }
    public static void ResetInputs() { }
}

public class ProMouse
{
    public static ProMouse Instance = new ProMouse();
    public Vector3 GetLocalMousePosition() { return Input.mousePosition; }
    public void SetCursorPosition(int x, int y) { Engine.SetMouse(new Vector3(x, y, 0)); }
}

public class RaycastCharacterController : MonoBehaviour
{
    public class JumpDetails { public bool canDoubleJump; }
    public JumpDetails jump = new JumpDetails();
    public float groundedLookAhead = 0.25f;
    public int CurrentDirection { get { return transform.localScale.x < 0 ? -1 : 1; } }
    public Vector2 Velocity
    {
        get { return rigidbody ? (Vector2)rigidbody.velocity : new Vector2(0, 0); }
        set { if (rigidbody) rigidbody.velocity = value; }
    }
    // Grounded when solid ground lies within lookAhead below the feet.
    public bool IsGrounded(float lookAhead, bool useVelocity)
    {
        RaycastHit hit;
        return Physics.Raycast(transform.position, Vector3.down, out hit, 0.5f + lookAhead);
    }
}

public class AdvancedMovieTexture : MonoBehaviour
{
    public bool paused;
    public void PauseMovie() { paused = true; }
}

public static class Scripting
{
    public static void SendEvent(string name, GameObject target) { Engine.Send(target, name); }
}
