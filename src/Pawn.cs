/*
 * Drives a CharacterController each frame from a drive vector, an optional forward run speed with
 * a timed boost, and gravity. Begin starts the motion and Reset stops it. Update moves the
 * controller and passes the real displacement to OnMoveDelta through Moved. It calls the player's
 * Dead after a fall of more than 20 units.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class Pawn : MonoBehaviour
{
    public float moveSpeed = 10f;
    public float fallSpeed;
    public float gravity = 30f;
    public bool useGravity = true;
    public bool enablePawnMove = true;
    public bool runForward;
    public Vector3 drive;
    public Action<Vector3> OnMoveDelta;
    private bool moving;
    private float boost;
    private float boostTime;
    private float groundY;
    private CharacterController cc;

    public bool isGrounded
    {
        get { return cc.isGrounded; }
    }

    void Awake()
    {
        cc = GetComponent<CharacterController>();
        // The capsule is 1.2 tall with radius 0.3 and is centred 0.6 up, so its base sits at the
        // object's origin.
        cc.center = new Vector3(0f, 0.6f, 0f);
        cc.height = 1.2f;
        cc.radius = 0.3f;
    }

    public void Begin(bool run, bool gravityOn)
    {
        moving = true;
        runForward = run;
        useGravity = gravityOn;
        drive = Vector3.zero;
    }

    public void MoveDefault(float speed)
    {
        Begin(true, true);
        // A positive speed is added to moveSpeed for three seconds; e.g. MoveDefault(5) runs at
        // 15, then drops back to 10.
        if (speed > 0f)
        {
            boost = speed;
            boostTime = 3f;
        }
    }

    public void Reset()
    {
        moving = false;
        fallSpeed = 0f;
        boost = 0f;
        boostTime = 0f;
        drive = Vector3.zero;
    }

    public void Moved(Vector3 delta)
    {
        if (OnMoveDelta != null)
        {
            OnMoveDelta(delta);
        }
    }

    void Update()
    {
        if (!moving || !enablePawnMove || !cc.enabled)
        {
            return;
        }
        float dt = Time.deltaTime;
        // The countdown is subtracted inside the condition, so the boost ends on the frame it
        // crosses zero.
        if (boostTime > 0f && (boostTime -= dt) <= 0f)
        {
            boost = 0f;
        }
        Vector3 v = drive;
        if (runForward)
        {
            v.z += moveSpeed + boost;
        }
        if (useGravity)
        {
            fallSpeed -= gravity * dt;
            v.y += fallSpeed;
        }
        else
        {
            fallSpeed = 0f;
        }
        Vector3 from = transform.position;
        cc.Move(v * dt);
        // Landing clears the downward speed so gravity does not keep building up on the ground.
        if (cc.isGrounded && fallSpeed < 0f)
        {
            fallSpeed = 0f;
        }
        Moved(transform.position - from);
        // groundY follows the height while the pawn is not descending. Dropping more than 20 below
        // it, e.g. from 2 to under −18, calls Dead.
        if (fallSpeed >= 0f)
        {
            groundY = transform.position.y;
        }
        else if (transform.position.y < groundY - 20f)
        {
            PlayerBehaviour pb = GetComponent<PlayerBehaviour>();
            if (pb)
            {
                pb.Dead();
            }
        }
    }
}
