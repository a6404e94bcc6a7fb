/*
 * Drives a shark that swims waypoint circuits, hunts building foundations, bites them, and
 * retreats to respawn. Start keeps it hidden for 10 seconds, then runs three coroutines: circuit
 * switching, foundation search and the attack cooldown. Once Locator finds a foundation, path is
 * cleared and Update swims the shark to it. On arrival Update starts SharkAttack, and Ender later
 * dives and hides the shark before Reset respawns it. The sleep, path and attack flags select what
 * Update does each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class SharkController : MonoBehaviour
{
    private AudioSource asource;
    public AudioClip[] clips;
    public GameObject woodPrefab;
    public GameObject slpashPrefab;
    private WaypointProgressTracker tracker;
    public SkinnedMeshRenderer skin;
    public WaypointCircuit[] waypointer;
    public float speed;
    public Transform body;
    private Animator anim;
    private Vector3 target;
    private BuildingController targetBase;
    private int idTracker;
    private bool path;
    private bool attack;
    private bool rotate;
    private bool sleep;
    public bool menu;
    private bool canAttack;
    /// <summary>
    /// Reset restores 150 only when health reached 0 or below, so a shark that fled early keeps its
    /// damage.
    /// </summary>
    public float currHp = 150;
    /// <summary>
    /// Rotator tilts the body to this pitch in degrees, and Ender starts its dive from the same
    /// value.
    /// </summary>
    private float attackTilt = -12;


    IEnumerator Start()
    {
        asource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        tracker = GetComponent<WaypointProgressTracker>();
        sleep = true;
        yield return new WaitForSeconds(10);
        sleep = false;
        skin.enabled = true;
        path = true;
        // With menu set, none of these loops start, so the shark only follows its current circuit.
        if (!menu)
        {
            StartCoroutine(FixRangeCircuit());
            StartCoroutine(Locator());
            StartCoroutine(AttackDelay());
        }
    }

    IEnumerator AttackDelay()
    {
        canAttack = false;
        // Locator ignores foundations for 180 to 300 seconds after each start and each respawn.
        yield return new WaitForSeconds(Random.Range(180f, 300f));
        canAttack = true;
    }

    void Update()
    {
        if (!sleep)
        {
            if (path)
            {
                // In path mode the shark chases the waypoint the tracker picks. With speed 2 at 60
                // fps, the Lerp factor is about 0.033 per frame, so it turns gradually.
                Quaternion neededRotation1 = Quaternion.LookRotation(tracker.target.position - transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, neededRotation1, Time.deltaTime * speed);
                transform.position = Vector3.MoveTowards(transform.position, tracker.target.position, Time.deltaTime * speed);
            }
            else if (!attack)
            {
                Quaternion neededRotation = Quaternion.LookRotation(target - transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, neededRotation, Time.deltaTime * speed);
                transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
                // The rotate flag lets the tilt start only once per approach, until Reset clears
                // it.
                if (Vector3.Distance(transform.position, target) < 5 && !rotate)
                {
                    StartCoroutine(Rotator());
                    rotate = true;
                }
                // Setting attack freezes movement here, and SharkAttack takes over the bites.
                if (Vector3.Distance(transform.position, target) < 2)
                {
                    StopCoroutine("Locator");
                    StopCoroutine("FixRangeCircuit");
                    Instantiate(slpashPrefab, transform.position + Vector3.up * 2f, slpashPrefab.transform.rotation);
                    StartCoroutine("SharkAttack");
                    anim.SetBool("Attack", true);
                    attack = true;
                }
            }
        }
    }

    IEnumerator Reset()
    {

        // The shark stays hidden for 5 to 20 seconds, then reappears at a fixed spawn point with
        // its body roll reset to -90.
        yield return new WaitForSeconds(Random.Range(5f, 20f));
        if (currHp <= 0)
        {
            currHp = 150;
        }
        StartCoroutine(AttackDelay());
        transform.position = new Vector3(-60, -2.37f, 2);
        body.localEulerAngles = new Vector3(0, 0, -90);
        StartCoroutine(Locator());
        skin.enabled = true;
        path = true;
        attack = false;
        sleep = false;
        rotate = false;
    }

    IEnumerator Rotator()
    {
        float tempZ = 0;
        // MoveTowards clamps onto the target, so the loop ends exactly at attackTilt, after 0.6
        // seconds at 20 degrees per second.
        while (tempZ != attackTilt)
        {
            tempZ = Mathf.MoveTowards(tempZ, attackTilt, Time.deltaTime * 20);
            body.localEulerAngles = new Vector3(tempZ, body.localEulerAngles.y, body.localEulerAngles.z);
            yield return null;
        }
    }

    IEnumerator Ender()
    {
        // The retreat ends the bites at once, even one still waiting.
        StopCoroutine("SharkAttack");
        anim.SetBool("Attack", false);
        // desiredPos lies 6 ahead of the shark and 15 below it.
        Vector3 desiredPos = transform.position + transform.forward * 6f + Vector3.down * 15;
        // The shark sinks at 1.5 times its speed until it is below y -10. Then it pitches from -12
        // to 20 degrees over 0.8 seconds before hiding.
        while (transform.position.y > -10)
        {
            transform.position = Vector3.MoveTowards(transform.position, desiredPos, Time.deltaTime * speed * 1.5f);
            yield return null;
        }
        float tempZ = -12;
        while (tempZ != 20)
        {
            tempZ = Mathf.MoveTowards(tempZ, 20, Time.deltaTime * 40);
            body.localEulerAngles = new Vector3(tempZ, body.localEulerAngles.y, body.localEulerAngles.z);
            yield return null;
        }
        skin.enabled = false;
        sleep = true;

        StartCoroutine(Reset());
    }

    IEnumerator SharkAttack()
    {
        while (!sleep)
        {
            // Each call deals one bite: a 2 second wait, a random clip, a wood piece and damage
            // from a truncated 5 to 12 roll. It then restarts itself by name, so Ender's
            // StopCoroutine("SharkAttack") can still find it.
            if (targetBase.currHp > 0)
            {
                yield return new WaitForSeconds(2);
                asource.PlayOneShot(clips[Random.Range(0, clips.Length)]);
                int dmg = (int)Random.Range(5f, 12f);
                Instantiate(woodPrefab, transform.position + transform.forward * 4 + Vector3.up * 2, woodPrefab.transform.rotation);
                targetBase.GetDamage(dmg);
                StartCoroutine("SharkAttack");
                break;
            }
            else
            {
                // A foundation at 0 hp or below sends the shark into its retreat.
                StartCoroutine(Ender());
                break;
            }
        }
    }

    IEnumerator Locator()
    {
        while (true)
        {
            // Locator checks once per physics step, then restarts itself while path holds. Once
            // path is cleared, it ends.
            yield return new WaitForFixedUpdate();
            if (path)
            {
                if (canAttack)
                {
                    float r = Random.Range(15, 20f);
                    Collider[] zoneCheck = Physics.OverlapSphere(transform.position, r);
                    for (int i = 0; i < zoneCheck.Length; i++)
                    {
                        // Only a BuildingController whose object is named exactly "Foundation"
                        // qualifies, and the first one in overlap order wins. The target sits 1.75
                        // below it, offset 2.8 back along the shark's facing.
                        if (zoneCheck[i].GetComponent<BuildingController>() && zoneCheck[i].GetComponent<BuildingController>().name == "Foundation")
                        {
                            target = zoneCheck[i].transform.position + Vector3.down * 1.75f - transform.forward * 2.8f;
                            path = false;
                            targetBase = zoneCheck[i].GetComponent<BuildingController>();
                            break;
                        }
                    }
                }
                StartCoroutine(Locator());
            }
            break;
        }
    }

    IEnumerator FixRangeCircuit()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f, 15f));
            // The integer Range excludes 4, so one of indices 0 to 3 is picked every 5 to 15
            // seconds.
            idTracker = Random.Range(0, 4);
            tracker.circuit = waypointer[idTracker];
            StartCoroutine(FixRangeCircuit());
            break;
        }
    }

    public void OnGetDamage(float dmg)
    {
        // A killed shark takes no more hits until Reset heals it.
        if (currHp <= 0)
        {
            return;
        }
        currHp -= dmg;
        if (currHp <= 0)
        {
            // A killing blow awards 3 to 6 of item 24, since the integer maximum is excluded.
            GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>().AddItem(24, Random.Range(3, 7));
            StartCoroutine(Ender());
            return;
        }

        // Any hit the shark survives has a 1 in 6 chance to make it flee.
        if (Random.Range(0, 6) == 5)
        {
            StartCoroutine(Ender());
            return;
        }

    }
}
