/*
 * Casts a bobber and reels it back. OnFishing spawns the bobber, throws it along the player's
 * forward direction and links it to this rod. While fishing is set, Update stretches the bobber's
 * line from the rod tip to the bobber. GetFish removes the bobber and, if catchFish was set, adds
 * one item 22 to the inventory.
 */
using UnityEngine;

public class RodController : MonoBehaviour
{
    public float force;
    public Transform spawnBobber;
    public GameObject bobberPrefab;
    public InventoryController inventory;
    private GameObject bobber;
    public bool fishing;
    public bool catchFish;

    void Start()
    {

    }

    void Update()
    {
        // bobber is only assigned by OnFishing, so the line is drawn only while a cast is out.
        if (fishing)
        {
            bobber.GetComponent<LineRenderer>().SetPosition(0, spawnBobber.position);
            bobber.GetComponent<LineRenderer>().SetPosition(1, bobber.transform.position);
        }
    }

    public void OnFishing()
    {
        bobber = Instantiate(bobberPrefab, spawnBobber.position, bobberPrefab.transform.rotation);
        // The impulse follows the parent PlayerController's facing, so the cast distance scales
        // directly with force.
        bobber.GetComponent<Rigidbody>().AddForce(GetComponentInParent<PlayerController>().transform.forward * force, ForceMode.Impulse);
        bobber.GetComponent<BobberController>().rod = this;
        fishing = true;
    }

    public void GetFish()
    {
        Destroy(bobber);
        fishing = false;
        if (catchFish)
        {
            inventory.AddItem(22, 1);
            // Clearing catchFish means a catch counts once, only on the reel-in that follows it.
            catchFish = false;
        }
    }
}
