using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// One fighter of the top-down minigame: the left stick moves it on the ground and A attacks.
/// </summary>
public class TopDownController : MonoBehaviour
{
    public PlayerIndex index;
    public int live;
    public float speed;
    private TopDownManager manager;
    private bool isButtonARelease;
    private float nextAttack;

    // Use this for initialization
    void Start()
    {
        manager = GameObject.Find("TopDownManager").GetComponent<TopDownManager>();
        isButtonARelease = true;
    }

    // Update is called once per frame
    void Update()
    {
        GamePadState state = GamePad.GetState(index);
        transform.Translate(new Vector3(state.ThumbSticks.Left.X, 0, state.ThumbSticks.Left.Y) * speed * Time.deltaTime);

        // One attack per press, and no more often than the manager's cooldownAttack.
        if (state.Buttons.A == ButtonState.Pressed && isButtonARelease) {
            isButtonARelease = false;
            if (Time.time >= nextAttack) {
                nextAttack = Time.time + manager.cooldownAttack;
                manager.Attack((int)index);
            }
        }
        if (state.Buttons.A == ButtonState.Released) {
            isButtonARelease = true;
        }
    }

    /// <summary>
    /// Takes one life; the manager is told when none is left.
    /// </summary>
    public void looseLife()
    {
        live--;
        if (live <= 0) {
            manager.isDead(index);
        }
    }
}
