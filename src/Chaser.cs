/*
 * Drives a spinning chaser that climbs one unit every chasingTime seconds during RUNTIME and ends
 * the round if it reaches the current level. StartChase schedules Chase through Invoke, Chase
 * starts the SmoothMovement coroutine and schedules itself again, and each finished move calls
 * CheckChase. Reset cancels pending invokes and plays either the success or the shrink animation
 * before DelayEndChase parks the chaser at -chaserDist. The shrink and success properties read and
 * write Animator bools, so the Animator fetched in Start must exist before they are used.
 */
using UnityEngine;
using System.Collections;

public class Chaser : MonoBehaviour
{
    GameManager gm;

    public float moveTime = 1f;
    public float spinSpeed = 1f;
    public float orgChasingTime;

    float chasingTime;
    Vector3 vtr;
    /// <summary>
    /// Movement speed in units per second; with moveTime 0.5 it is 2, so each one-unit climb takes
    /// 0.5 seconds.
    /// </summary>
    float inverseMoveTime;

    Animator _anim;
    public bool shrink
    {
        get
        {
            return _anim.GetBool("Shrink");
        }
        set
        {
            _anim.SetBool("Shrink", value);
        }
    }

    public bool success
    {
        get
        {
            return _anim.GetBool("Success");
        }
        set
        {
            _anim.SetBool("Success", value);
        }
    }

    bool endSoon;

    void Start()
    {
        gm = GameManager.instance;
        _anim = GetComponent<Animator>();
        inverseMoveTime = 1f / moveTime;

        shrink = true;
    }

    void Update()
    {
        Vector3 eulers = transform.rotation.eulerAngles;
        eulers.y += spinSpeed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(eulers);
    }

    #region Chase Functions
    public void StartChase()
    {
        endSoon = false;
        // Animator bools are cleared only when set, before the first climb is scheduled.
        if (success) success = false;
        if (shrink) shrink = false;

        chasingTime = orgChasingTime;
        Invoke("Chase", chasingTime);
    }

    void Chase()
    {
        vtr = transform.localPosition;
        vtr.y++;

        StartCoroutine(SmoothMovement(vtr));

        // Chase schedules itself again only while the game is in RUNTIME, so the climbing stops
        // once the state changes.
        if (gm.gState == GameState.RUNTIME)
        {
            Invoke("Chase", chasingTime);
        }
    }

    public void SuccessChase()
    {
        success = true;

        Invoke("DelayEndChase", 2f);

    }

    public void EndChase()
    {
        shrink = true;

        Invoke("DelayEndChase", 1f);
    }

    void DelayEndChase()
    {
        transform.localPosition = new Vector3(0, -gm.chaserDist, 0);
    }

    public IEnumerator SmoothMovement(Vector3 end)
    {
        float sqrRemainingDistance = (transform.localPosition - end).sqrMagnitude;
        // The move stops early when the state leaves RUNTIME, but CheckChase still runs
        // afterwards.
        while (sqrRemainingDistance > float.Epsilon && gm.gState == GameState.RUNTIME)
        {
            Vector3 newPostion = Vector3.MoveTowards(transform.localPosition, end, inverseMoveTime * Time.deltaTime);
            transform.localPosition = newPostion;
            sqrRemainingDistance = (transform.localPosition - end).sqrMagnitude;
            yield return null;
        }
        CheckChase();
    }

    void CheckChase()
    {
        // endSoon is set by Reset, so a move that finishes after a reset cannot fail the game.
        if (!endSoon)
        {
            int early = 15;
            // E.g. level 20: y 20.5 or higher fails the round, while y 4 trails by 16, more than
            // 15, and is moved up to y 5.
            if (transform.position.y >= 0.5f + gm.level)
            {
                gm.FailGrow(true);
            }
            else if (gm.level - transform.position.y > early)
            {
                Vector3 current = Vector3.zero;
                current.y = gm.level - early;
                // The catch-up sets world position with x and z at zero, unlike the local-space
                // moves used elsewhere.
                transform.position = current;
            }
        }
    }

    public void Reset(bool isChaseSuccess)
    {
        endSoon = true;
        // CancelInvoke clears every pending invoke here, including Chase and any DelayEndChase
        // left from an earlier reset.
        CancelInvoke();

        if (!isChaseSuccess)
        {
            EndChase();
        }
        else
        {
            SuccessChase();
        }
    }
    #endregion
}
