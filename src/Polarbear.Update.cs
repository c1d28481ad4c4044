/*
 * Maps held keyboard keys to named bool flags on polarbear, once per frame, so that each key
 * switches the bear into a state by turning some flags on and others off. Update is the only
 * method here. It runs a series of independent key checks, and the turn and trot keys also start
 * coroutines by name. Because every check runs each frame, holding several keys at once lets later
 * checks overwrite earlier ones.
 */
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
  /// <summary>
  /// Input.GetKey is true on every frame a key is held, so each block re-applies its flags
  /// repeatedly rather than once per press. The checks are separate ifs, not else-ifs. With Alpha5
  /// and Alpha6 both held, roar is set true and then false, and swiperight ends true.
  /// </summary>
  private void Update()
  {
    if (Input.GetKey(KeyCode.Alpha1))
    {
      this.polarbear.SetBool("walk", false);
      this.polarbear.SetBool("look", true);
    }
    if (Input.GetKey(KeyCode.Alpha2))
    {
      this.polarbear.SetBool("walk", false);
      this.polarbear.SetBool("look", false);
      this.polarbear.SetBool("sniffing", true);
    }
    if (Input.GetKey(KeyCode.Alpha3))
    {
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("sniffs", true);
      this.polarbear.SetBool("sniffing", false);
    }
    if (Input.GetKey(KeyCode.Alpha4))
    {
      this.polarbear.SetBool("sniffs", false);
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("bite", true);
    }
    // Alpha5 through Alpha9 each write all five of roar, swiperight, swipeleft, doubleswipe and
    // hit, with exactly one set true. After any of these keys, only one of the five is on.
    if (Input.GetKey(KeyCode.Alpha5))
    {
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("bite", false);
      this.polarbear.SetBool("roar", true);
      this.polarbear.SetBool("swiperight", false);
      this.polarbear.SetBool("swipeleft", false);
      this.polarbear.SetBool("doubleswipe", false);
      this.polarbear.SetBool("hit", false);
    }
    if (Input.GetKey(KeyCode.Alpha6))
    {
      this.polarbear.SetBool("roar", false);
      this.polarbear.SetBool("swiperight", true);
      this.polarbear.SetBool("swipeleft", false);
      this.polarbear.SetBool("doubleswipe", false);
      this.polarbear.SetBool("hit", false);
    }
    if (Input.GetKey(KeyCode.Alpha7))
    {
      this.polarbear.SetBool("roar", false);
      this.polarbear.SetBool("swiperight", false);
      this.polarbear.SetBool("swipeleft", true);
      this.polarbear.SetBool("doubleswipe", false);
      this.polarbear.SetBool("hit", false);
    }
    if (Input.GetKey(KeyCode.Alpha8))
    {
      this.polarbear.SetBool("roar", false);
      this.polarbear.SetBool("swiperight", false);
      this.polarbear.SetBool("swipeleft", false);
      this.polarbear.SetBool("doubleswipe", true);
      this.polarbear.SetBool("hit", false);
    }
    if (Input.GetKey(KeyCode.Alpha9))
    {
      this.polarbear.SetBool("roar", false);
      this.polarbear.SetBool("swiperight", false);
      this.polarbear.SetBool("swipeleft", false);
      this.polarbear.SetBool("doubleswipe", false);
      this.polarbear.SetBool("hit", true);
    }
    // From Alpha0 through U the keys form a chain: each clears the flag the previous key turned on
    // (hit, idle, lay, sleep, wakeup, eat and so on) before setting its own.
    if (Input.GetKey(KeyCode.Alpha0))
    {
      this.polarbear.SetBool("hit", false);
      this.polarbear.SetBool("idle", true);
    }
    if (Input.GetKey(KeyCode.Q))
    {
      this.polarbear.SetBool("idle", false);
      this.polarbear.SetBool("lay", true);
    }
    if (Input.GetKey(KeyCode.W))
    {
      this.polarbear.SetBool("lay", false);
      this.polarbear.SetBool("sleep", true);
    }
    if (Input.GetKey(KeyCode.E))
    {
      this.polarbear.SetBool("sleep", false);
      this.polarbear.SetBool("wakeup", true);
    }
    if (Input.GetKey(KeyCode.R))
    {
      this.polarbear.SetBool("wakeup", false);
      this.polarbear.SetBool("eat", true);
      this.polarbear.SetBool("sniffsup", false);
    }
    if (Input.GetKey(KeyCode.T))
    {
      this.polarbear.SetBool("eat", false);
      this.polarbear.SetBool("sniffsup", true);
    }
    if (Input.GetKey(KeyCode.Y))
    {
      this.polarbear.SetBool("eat", false);
      this.polarbear.SetBool("sniffsup", false);
      this.polarbear.SetBool("idle2", true);
      this.polarbear.SetBool("die", false);
    }
    if (Input.GetKey(KeyCode.U))
    {
      this.polarbear.SetBool("idle2", false);
      this.polarbear.SetBool("die", true);
    }
    // The strings up, down, left and right are Unity's names for the arrow keys.
    if (Input.GetKey("up"))
    {
      this.polarbear.SetBool("trotting", false);
      this.polarbear.SetBool("running", true);
      this.polarbear.SetBool("bite", false);
      this.polarbear.SetBool("walk", false);
    }
    if (Input.GetKey("down"))
    {
      this.polarbear.SetBool("sniffs", false);
      this.polarbear.SetBool("trotting", true);
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("walk", false);
    }
    // Nothing in Update sets turnleft back to false. StartCoroutine with a string looks up a
    // method of that name on this behaviour. Since GetKey holds on every frame the key is down, a
    // new run starts on each of those frames, and LeftRoutine is also called directly.
    if (Input.GetKey("left"))
    {
      this.polarbear.SetBool("trotting", false);
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("turnleft", true);
      this.StartCoroutine("LeftRoutine");
      this.LeftRoutine();
    }
    if (Input.GetKey("right"))
    {
      this.polarbear.SetBool("trotting", false);
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("turnright", true);
      this.StartCoroutine("right");
      this.right();
    }
    if (Input.GetKey(KeyCode.Keypad5))
    {
      this.polarbear.SetBool("walk", true);
      this.polarbear.SetBool("look", false);
      this.polarbear.SetBool("running", false);
      this.polarbear.SetBool("sniffing", false);
      this.polarbear.SetBool("trotting", false);
    }
    if (Input.GetKey(KeyCode.Keypad4))
    {
      this.polarbear.SetBool("walk", false);
      this.polarbear.SetBool("walkturnleft", true);
      this.StartCoroutine("walkleft");
      this.walkleft();
    }
    if (Input.GetKey(KeyCode.Keypad6))
    {
      this.polarbear.SetBool("walk", false);
      this.polarbear.SetBool("walkturnright", true);
      this.StartCoroutine("walkright");
      this.walkright();
    }
    if (Input.GetKey(KeyCode.N))
    {
      this.polarbear.SetBool("trotleft", true);
      this.polarbear.SetBool("trotting", false);
      this.StartCoroutine("trot");
      this.trot();
    }
    // The M check is inverted into an early return. Because it is the last check, the return skips
    // nothing else. When M is held, trotright is set and trot is started the same way as for N.
    if (!Input.GetKey(KeyCode.M))
      return;
    this.polarbear.SetBool("trotright", true);
    this.polarbear.SetBool("trotting", false);
    this.StartCoroutine("trot");
    this.trot();
  }
}
