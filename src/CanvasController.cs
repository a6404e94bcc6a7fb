/*
 * Drives the main game canvas: it toggles the inventory and craft panels, switches item layers and
 * a hammer layer, shows item windows and passes craft presses on. Pause and death both fire the
 * end animator's Die trigger before loading the Menu scene. openLayer indexes itemLayers, and
 * currId tracks the open item window, with -1 meaning none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CanvasController : MonoBehaviour {

	private ItemLayerController itemLayer;
	private InventoryController inventory;

	public ItemLayerController hammerL;
	public PlayerController player;
	public CraftController ctroller;
	public ItemDatabase database;
	public Canvas inventoryLayer;
	public GameObject craftLayer;
	public Image cross;
	public GameObject rewardLayer;
	public Animator endCanvasAnimator;
	public GameObject layerWithItem;
	public GameObject[] itemLayers;

	public Image inventoryBtn;
	public Sprite[] inventoryIcon;

	private int openLayer;
	public bool open;

	private int currId = -1;

	public GameObject pauseLayer;

	private bool showAdd;

	private void Start () {
		inventory = GetComponentInChildren<InventoryController> ();
		itemLayer = GetComponent<ItemLayerController> ();
		StartCoroutine (VideoDelay ());

	}
	public void OnBonusBarrel () {
		rewardLayer.SetActive (true);
	}
	/// <summary>
	/// Calls a static Java method through AndroidJavaClass, then always passes Finished to
	/// HandleShowResult, so the reward is given whenever this runs.
	/// </summary>
	public void ShowRewardedAd()
	{
        AndroidJavaClass someClass = new AndroidJavaClass("com.google.utils.XmApi");
            someClass.CallStatic("postShowInterstitial");
        HandleShowResult(ShowResult.Finished);
        rewardLayer.SetActive (false);

    }
    IEnumerator VideoDelay () {
        yield return new WaitForSeconds (160f);
        AndroidJavaClass someClass = new AndroidJavaClass("com.google.utils.XmApi");
        someClass.CallStatic("postShowInterstitial");
        showAdd = true;
    }
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
                showAdd = true;
			// Gives each of ids 11 to 14 a random 3 to 7, since int Random.Range excludes its
			// upper bound.
			for (int i = 11; i < 15; i++) {
				inventory.AddItem (i, Random.Range (3, 8));
			}
			// A 1 in 5 bonus: half the time one of id 21, otherwise 1 to 3 of id 31.
			if (Random.Range (0, 5) == 4) {
				if (Random.Range (0, 2) > 0) {
					inventory.AddItem (21, 1);
				} else {
					inventory.AddItem (31, Random.Range (1, 4));
				}
			}
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	public void OnNoBonus () {
		rewardLayer.SetActive (false);
	}
	public void OnMenu () {
		GetComponent<Canvas> ().enabled = false;
		pauseLayer.SetActive (true);
	}
	//menu
	public void Yes () {
		StartCoroutine (Loader ());
	}
	public void No () {
		GetComponent<Canvas> ().enabled = true;
		pauseLayer.SetActive (false);
	}
	/// <summary>
	/// Waits one second for the Die animation before loading Menu; unlike DieLoader it keeps saved
	/// PlayerPrefs.
	/// </summary>
	IEnumerator Loader () {
        endCanvasAnimator.SetTrigger("Die");
        pauseLayer.SetActive(false);
        yield return new WaitForSeconds (1f);

        SceneManager.LoadScene ("Menu");
	}

	public void OnOpenInventory () {
		cross.enabled = true;
		if (!open) {
			inventoryBtn.sprite = inventoryIcon [1];
			inventoryLayer.enabled = true;
			craftLayer.SetActive (true);
			open = true;
			// Opening while the hammer layer is up falls back to tab 0.
			if (openLayer > 2) {
				ChangeLayer (0);
			}
		} else {
			currId = -1;
			inventoryBtn.sprite = inventoryIcon [0];
			layerWithItem.SetActive (false);
			inventoryLayer.enabled = false;
			craftLayer.SetActive (false);
			open = false;
		}
	}
	/// <summary>
	/// Ids below 3 swap the visible tab. Higher ids close the inventory, cancel any build, hide the
	/// cross and open the hammer window on database item 15; choosing the hammer layer again goes
	/// back to tab 0.
	/// </summary>
	public void ChangeLayer (int id) {
		if (openLayer != id) {
			if (id < 3) {
				layerWithItem.SetActive (false);
				itemLayers [openLayer].SetActive (false);
				openLayer = id;
				itemLayers [openLayer].SetActive (true);
			} else {
				if (open) {
					OnOpenInventory ();
				}
				if (player.building) {
					player.CancelBuild (true);
				}
				cross.enabled = false;
				hammerL.UpdateWindow (database.items [15]);
				hammerL.currId = 15;
				layerWithItem.SetActive (false);
				itemLayers [openLayer].SetActive (false);
				openLayer = id;
				itemLayers [openLayer].SetActive (true);
			}
		} else {
			if (openLayer == 3) {
				cross.enabled = true;
				ChangeLayer (0);
			}
		}
	}
	/// <summary>
	/// Pressing the same item twice closes its window; another id refreshes and shows it.
	/// </summary>
	public void ChangeItem (int id) {
		if (currId != id) {
			itemLayer.UpdateWindow (database.items [id]);
			currId = id;
			layerWithItem.SetActive (true);
		} else {
			currId = -1;
			layerWithItem.SetActive (false);
		}
	}
	public void CraftBtn () {
		if (itemLayer.showItem.itemId == 14) {
			ctroller.MakingRope ();
			itemLayer.UpdateWindow (database.items [currId]);
		} else {
			ctroller.MakingButt (itemLayer.showItem.itemId);
			itemLayer.UpdateWindow (database.items [currId]);
		}
	}
	//die
	public void YouDie () {
		GetComponent<Canvas> ().enabled = false;
		endCanvasAnimator.SetTrigger ("Die");
		StartCoroutine (DieLoader ());
	}
	IEnumerator DieLoader () {
		// Clearing every PlayerPrefs key also drops FL and the saved buildings, so GameController
		// starts a new game next time.
		PlayerPrefs.DeleteAll ();
		yield return new WaitForSeconds (1.1f);
		SceneManager.LoadScene ("Menu");
	}
}
