/*
 * Tracks a placed building's health and which of its colliders are active. OnBuild collects the
 * child colliders, so DisableAfterBuild and EnableCollidersWithTag must run after it. When health
 * reaches zero, GetDamage unregisters the building from GameController, wipes any chest save keys
 * and destroys it.
 */
using UnityEngine;

public class BuildingController : MonoBehaviour
{
		private GameController gameController;
		public string name;
		public float currHp = 100f; //curr hp
		private Collider[] colliders;
		public int id;

		/// <summary>
		/// Set in Start for net, chest and station buildings, whose trigger colliders stay on after
		/// building.
		/// </summary>
		private bool needTrigger;

		private void Start ()
		{
				gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		if (GetComponent<NetController> () || GetComponent<ChestController> () || GetComponent<StationController> ())
						needTrigger = true;
		}

		/// <summary>
		/// Health already at or below zero returns at once, because Destroy only takes effect at
		/// the end of the frame and a second hit would run Clear again. A negative dmg heals,
		/// capped at 100, so 95 hit by -10 becomes 100.
		/// </summary>
		public void GetDamage (float dmg)
		{
				//if building dead, remove
				if (currHp <= 0)
						return;
				currHp -= dmg;
				if (currHp > 100)
						currHp = 100;
				if (currHp <= 0) {
						Clear ();
						Destroy (gameObject);
				}
		}

		public void DisableAfterBuild ()
		{
				for (int i = 0; i < colliders.Length; i++) {
						if (colliders [i].isTrigger && !needTrigger)
								colliders [i].enabled = false;
				}
		}

		public void EnableCollidersWithTag (string tag)
		{
				for (int i = 0; i < colliders.Length; i++) {
						if (colliders [i].isTrigger && colliders [i].CompareTag (tag))
								colliders [i].enabled = true;
				}
		}

		public void OnBuild ()
		{
				//get all colliders
				colliders = GetComponentsInChildren<Collider> ();
				if (colliders.Length > 0) {
						//enable them
						for (int i = 0; i < colliders.Length; i++) {
                                // Solid colliders are always enabled; trigger colliders only on
                                // net, chest and station buildings.
                                if (!colliders[i].isTrigger || GetComponent<NetController>() || GetComponent<ChestController>() || GetComponent<StationController>())
										colliders [i].enabled = true;
						}
				}
		}

		void Clear ()
		{ //removing all from data
				gameController.RemoveBuilding (this);
				if (GetComponent<ChestController> ())
						GetComponent<ChestController> ().Clear ();
		}
}
