/*
 * Moves one snake segment with a CharacterController once Init has run, always facing its target.
 * The head zigzags toward the player until any segment trigger touches an object named "Player";
 * from then on it backs away and drifts left. Body segments move straight at the segment ahead,
 * speeding up in proportion to how far behind they are.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TestSnake : MonoBehaviour
{

    public Transform target;
    public float speed;
    public float InitialSpeed;
    public bool catchUp = true;
    private CharacterController character;
    private bool isHead;
    private bool hasStarted;
    private bool retrocede;

    public void Init(Transform target, bool isHead = false, bool catchUp = true)
    {
        this.target = target;
        this.catchUp = catchUp;
        this.isHead = isHead;
        this.character = GetComponent<CharacterController>();
        // The inspector speed is kept as the base for the catch-up scaling.
        this.InitialSpeed = this.speed;
        hasStarted = true;
    }

    public void Update()
    {
        // Update does nothing until Init has been called.
        if (!hasStarted)
            return;

        if (isHead)
        {
            if (!this.retrocede)
            {
                // Ranges from -2 to 2; the sign chooses left or right, and the size is the speed
                // multiplier. For example, a value of -1.5 moves left at 1.5 × speed.
                float sinusoidalSide = 2 * Mathf.Sin(Time.time);
                MoveSides(sinusoidalSide < 0, Mathf.Abs(sinusoidalSide));
                MoveForward(1f);
            } else
            {
                MoveBack(0.5f);
                MoveSides(true, 2);
            }
        }
        else
            MoveForward(1f);


        // For example, InitialSpeed 1 and a gap of 2 give speed 6. The new speed takes effect on
        // the next frame.
        if (catchUp)
        {
            float distance = Vector3.Distance(this.transform.position, target.position);
            this.speed = 3 * this.InitialSpeed * distance;
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.name == "Player") {
            // Nothing here sets this back to false, so the head keeps retreating from then on.
            this.retrocede = true;
        }
    }
    protected void MoveForward(float speedMultiplier = 1)
    {
        // LookAt comes first, so "forward" always means toward the target; SimpleMove takes a
        // speed per second and applies gravity on its own.
        this.transform.LookAt(target.transform, Vector3.up);
        Vector3 velo = this.transform.TransformDirection(Vector3.forward);
        character.SimpleMove(this.speed * speedMultiplier * velo);
    }

    protected void MoveBack(float speedMultiplier = 1)
    {
        this.transform.LookAt(target.transform, Vector3.up);
        Vector3 velo = this.transform.TransformDirection(Vector3.back);
        character.SimpleMove(this.speed * speedMultiplier * velo);
    }

    protected void MoveSides(bool moveLeft, float speedMultiplier = 1)
    {
        this.transform.LookAt(target.transform, Vector3.up);
        Vector3 velo = moveLeft ? this.transform.TransformDirection(Vector3.left) : this.transform.TransformDirection(Vector3.right);
        character.SimpleMove(this.speed * speedMultiplier * velo);
    }

}
