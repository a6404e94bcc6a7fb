using UnityEngine;
using UnityEngine.SceneManagement;

public class PalmController : MonoBehaviour
{
    public GameObject coco;
    InventoryController inventory;
    float currHp = 100;

    // Start is called before the first frame update
    void Start()
    {
        if(SceneManager.GetActiveScene().name == "Game")
        {
            inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        }
    }

    public void OnGetDmg(float dmg)
    {
        // The hit that fells the palm gives the seed and restores health for the next palm.
        currHp -= dmg;
        inventory.AddItem(13, 1);
        // Integer Range excludes 4, so only a roll of 3 passes: one chance in four per hit.
        if (Random.Range(0, 4) > 2)
        {
            Instantiate(coco, transform.position + Vector3.up * 4, coco.transform.rotation);
        }
        if(currHp <= 0)
        {
            inventory.AddItem(30, 1);
            currHp = 100;
            GetComponentInParent<StationController>().OnGetItem();
        }
    }
}
