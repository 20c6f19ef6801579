/*
 * Tilts a platform held by two fixed joints to a left and a right rigidbody, pushing one end up
 * while the other end acts as the pivot. MoveBegin frees both ends. FixedMoveLeft or
 * FixedMoveRight is then called each physics step to add an upward force to that end, sized by the
 * caller's force plus a moment from the balls resting on the platform. MoveEnd makes both ends
 * kinematic again and clears the balls' vertical speed. Root objects tagged Obstacle that touch
 * the platform are tracked; while any of them is a raised peg, the pivot end is left unconstrained
 * instead of frozen vertically.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]

public class PlatformBehaviour : MonoBehaviour
{
    #region public fields
    public Shadow shadow;

    public Rigidbody2D leftBody;
    public Rigidbody2D rightBody;

    /// <summary>
    /// Tilt limit in degrees: a right move ends once rightBody.rotation exceeds it, a left move
    /// once leftBody.rotation drops below its negative.
    /// </summary>
    public float maxAngle = 30f;

    #endregion

    #region private fields
    private FixedJoint2D fixedJointLeft;
    private FixedJoint2D fixedJointRight;

    /// <summary>
    /// Distinct root objects of Obstacle-tagged colliders touching the platform; each is expected
    /// to carry a PegBehaviour, which the move steps read.
    /// </summary>
    private List<GameObject> gos;

    /// <summary>
    /// Set by MoveBegin and cleared by MoveEnd, so ball velocities are only adjusted when a move
    /// was under way.
    /// </summary>
    private bool isMove;
    #endregion

    private void Awake()
    {
        gos = new List<GameObject>();
        fixedJointLeft = this.gameObject.AddComponent<FixedJoint2D>();
        fixedJointRight = this.gameObject.AddComponent<FixedJoint2D>();

        fixedJointLeft.connectedBody = leftBody;
        fixedJointRight.connectedBody = rightBody;

        // Anchors are in each connected body's local space: 5.55 units right of the left body's
        // origin and 5.55 units left of the right body's origin.
        fixedJointLeft.connectedAnchor = new Vector2(5.55f, 0);
        fixedJointRight.connectedAnchor = new Vector2(-5.55f, 0);
    }

    public void MoveBegin()
    {
        // Both ends become dynamic and unconstrained; the move steps then freeze the pivot end
        // vertically as needed.
        leftBody.isKinematic = rightBody.isKinematic = false;
        leftBody.constraints = rightBody.constraints = RigidbodyConstraints2D.None;
        isMove = true;
    }

    public void MoveEnd()
    {
        leftBody.isKinematic = rightBody.isKinematic = true;

        if (isMove)
        {
            SmallBallBehaviour sBBeh;
            AntogonistBallBehaviour aBBeh;
            BallBehaviour bBeh;
            Rigidbody2D body2;

            // Each ball is handled by the first of the three behaviour types it carries whose
            // onPlatform flag is set; balls off the platform keep their velocity.
            foreach (var item in ControlStatic.getInstance().balls)
            {
                sBBeh = item.GetComponent<SmallBallBehaviour>();
                aBBeh = item.GetComponent<AntogonistBallBehaviour>();
                bBeh = item.GetComponent<BallBehaviour>();
                if (sBBeh != null && sBBeh.onPlatform)
                {
                    body2 = sBBeh.body.GetComponent<Rigidbody2D>();
                    // The vertical speed on the platform is dropped so balls do not fly off when the
                    // tilt stops.
                    body2.velocity = new Vector2(
                        body2.velocity.x,
                        0);
                    continue;
                }
                if (aBBeh != null && aBBeh.onPlatform)
                {
                    body2 = aBBeh.body.GetComponent<Rigidbody2D>();
                    body2.velocity = new Vector2(
                        body2.velocity.x,
                        0);
                    continue;
                }
                if (bBeh != null && bBeh.onPlatform)
                {
                    body2 = bBeh.body.GetComponent<Rigidbody2D>();
                    body2.velocity = new Vector2(
                        body2.velocity.x,
                        0);
                    continue;
                }
            }
        }
        
        isMove = false;
    }

    private void Update()
    {
        shadow.UpdateShadow();
    }

    #region Force methods

    /// <summary>
    /// Sums each on-platform ball's weight times its distance from the pivot as absolute values,
    /// then scales the sum; Up taps return 0. Example: one ball of mass 1 and gravityScale 1, with
    /// gravity y at -9.81 and 2 units from the pivot, gives 19.62, and 19.62 / 11.1 * 50 is about
    /// 88.4.
    /// </summary>
    private float GetForce(TapSides tapSide)
    {
        if (tapSide == TapSides.Up)
            return 0f;

        SmallBallBehaviour sBBeh;
        AntogonistBallBehaviour aBBeh;
        BallBehaviour bBeh;
        float force = 0f;
        // Tapping Left pushes the left end, so the right end is the pivot, and the reverse for
        // Right.
        var pivot = tapSide == TapSides.Left ? rightBody.transform : leftBody.transform;

        foreach (var item in ControlStatic.getInstance().balls)
        {
            sBBeh = item.GetComponent<SmallBallBehaviour>();
            aBBeh = item.GetComponent<AntogonistBallBehaviour>();
            bBeh = item.GetComponent<BallBehaviour>();
            if (sBBeh != null && sBBeh.onPlatform)
            {
                force += Mathf.Abs(
                    sBBeh.body.GetComponent<Rigidbody2D>().mass *
                    sBBeh.body.GetComponent<Rigidbody2D>().gravityScale *
                    Physics2D.gravity.y *
                        Vector2.Distance(pivot.position, sBBeh.body.position)
                );
                continue;
            }
            if (aBBeh != null && aBBeh.onPlatform)
            {
                force += Mathf.Abs(
                    aBBeh.body.GetComponent<Rigidbody2D>().mass *
                    aBBeh.body.GetComponent<Rigidbody2D>().gravityScale *
                    Physics2D.gravity.y *
                        Vector2.Distance(pivot.position, aBBeh.body.position)
                );

                continue;
            }
            if (bBeh != null && bBeh.onPlatform)
            {
                force += Mathf.Abs(
                    bBeh.body.GetComponent<Rigidbody2D>().mass *
                    bBeh.body.GetComponent<Rigidbody2D>().gravityScale *
                    Physics2D.gravity.y *
                        Vector2.Distance(pivot.position, bBeh.body.position)
                );

                continue;
            }
        }
        return force / (9.5f + 1.6f) * 50;
    }

    public void FixedMoveRight(float force)
    {
        // Pegs that have gone down are dropped first, walking backwards so removals do not skip
        // entries.
        for (int i = gos.Count - 1; i >= 0; i--)
        {
            if (!gos[i].GetComponent<PegBehaviour>().isUp)
                gos.Remove(gos[i]);
        }

        if (rightBody.rotation > maxAngle)
        {
            MoveEnd();
            return;
        }

        // With no raised peg in contact, the left end is frozen vertically and serves as the
        // hinge; with at least one, it is left unconstrained.
        if (gos.Count == 0)
            leftBody.constraints = RigidbodyConstraints2D.FreezePositionY;
        else
            leftBody.constraints = RigidbodyConstraints2D.None;

        // This is the platform's local up direction: rotation z = 0 gives (0, 1) and z = 90 gives
        // (-1, 0). The push is multiplied by the fixed time step, so its size per call follows the
        // step length.
        Vector3 up = new Vector3(Mathf.Sin(Mathf.Deg2Rad * -transform.eulerAngles.z), Mathf.Cos(Mathf.Deg2Rad * -transform.eulerAngles.z), 0f);
        rightBody.AddForce(up.normalized * ((GetForce(TapSides.Right) + force) * Time.fixedDeltaTime));
    }

    public void FixedMoveLeft(float force)
    {
        for (int i = gos.Count - 1; i >= 0; i--)
        {
            if (!gos[i].GetComponent<PegBehaviour>().isUp)
                gos.Remove(gos[i]);
        }

        // Mirrors FixedMoveRight: the stop check tests the left end's rotation against the
        // negative limit, and the right end becomes the hinge.
        if (leftBody.rotation < -maxAngle)
        {
            MoveEnd();
            return;
        }

        if (gos.Count == 0)
            rightBody.constraints = RigidbodyConstraints2D.FreezePositionY;
        else
            rightBody.constraints = RigidbodyConstraints2D.None;

        Vector3 up = new Vector3(Mathf.Sin(Mathf.Deg2Rad * -transform.eulerAngles.z), Mathf.Cos(Mathf.Deg2Rad * -transform.eulerAngles.z), 0f);
        leftBody.AddForce(up.normalized * ((GetForce(TapSides.Left) + force) * Time.fixedDeltaTime));
    }

    #endregion

    #region Collistion

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "Obstacle") return;

        // Contacts are stored by root object and a listed root is not added again, so several
        // colliders of one peg count once.
        foreach (var item in gos)
        {
            if (item.Equals(col.transform.root.gameObject)) return;
        }

        gos.Add(col.transform.root.gameObject);

    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag != "Obstacle") return;

        // Any exit by a collider of that root removes its single entry; a root not in the list is
        // ignored.
        gos.Remove(col.transform.root.gameObject);
    }
    #endregion
}
