using UnityEngine;

/// <summary>
/// Tracks hit points of a player-built structure and toggles its colliders; OnBuild must run before
/// DisableAfterBuild or EnableCollidersWithTag, since only OnBuild fills the collider array.
/// </summary>
public class BuildingController : MonoBehaviour
{
		private GameController gtroller;
		public string name;
		public float currHp = 100f; //curr hp
		private Collider[] _cs;
		public int id;

		private bool needTrigger;

		private void Start ()
		{
				gtroller = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		// Nets, chests and stations keep their trigger colliders after building because they are
		// used by touch.
		if (GetComponent<NetController> () || GetComponent<ChestController> () || GetComponent<StationController> ())
						needTrigger = true;
		}

		/// <summary>
		/// A negative dmg heals; the result is capped at 100.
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
				for (int i = 0; i < _cs.Length; i++) {
						if (_cs [i].isTrigger && !needTrigger)
								_cs [i].enabled = false;
				}
		}

		public void EnableCollidersWithTag (string tag)
		{
				for (int i = 0; i < _cs.Length; i++) {
						if (_cs [i].isTrigger && _cs [i].CompareTag (tag))
								_cs [i].enabled = true;
				}
		}

		public void OnBuild ()
		{
				//get all colliders
				_cs = GetComponentsInChildren<Collider> ();
				if (_cs.Length > 0) {
						//enable them
						for (int i = 0; i < _cs.Length; i++) {
                                // Solid colliders are always enabled; triggers only on the kinds
                                // that need them, matching needTrigger set in Start.
                                if (!_cs[i].isTrigger || GetComponent<NetController>() || GetComponent<ChestController>() || GetComponent<StationController>())
										_cs [i].enabled = true;
						}
				}
		}

		void Clear ()
		{ //removing all from data
				// Clear runs before Destroy so the saved chest slots are deleted and the building
				// leaves the controller's list.
				gtroller.RemoveBuilding (this);
				if (GetComponent<ChestController> ())
						GetComponent<ChestController> ().Clear ();
		}
}
