using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu controller.
/// </summary>
public class MenuController : MonoBehaviour {
	/// <summary>
	/// The anim.
	/// </summary>
	Animator anim;
	/// <summary>
	/// The menu layer.
	/// </summary>
	public GameObject menuLayer;
	/// <summary>
	/// The continue button.
	/// </summary>
	public GameObject continueBtn;
	/// <summary>
	/// The quest layer.
	/// </summary>
	public GameObject questLayer;
	/// <summary>
	/// The loading image.
	/// </summary>
	public Image loadingImage;
	/// <summary>
	/// The quest text.
	/// </summary>
	public Text questText;
	/// <summary>
	/// Which question is open: 0 new game, 1 quit, 2 rating.
	/// </summary>
	int questionId;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		// FL above zero means a save exists, so Continue is shown. FU makes the rating question
		// appear only once.
		if (PlayerPrefs.GetInt ("FL") > 0) {
			continueBtn.SetActive(true);
			if(PlayerPrefs.GetInt("FU") == 0){
				PlayerPrefs.SetInt("FU", 1);
				QuestionPopup("Rate the game if you like it!", 2);
			}
		}
	}
	
	/// <summary>
	/// Questions the popup.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="id">Identifier.</param>
	public void QuestionPopup(string text, int id) {
		questionId = id;
		questLayer.SetActive (true);
		menuLayer.SetActive (false);
		questText.text = text;
	}
	/// <summary>
	/// Quests the no.
	/// </summary>
	public void QuestNo() {
		questLayer.SetActive (false);
		menuLayer.SetActive (true);
	}
	/// <summary>
	/// Quests the yes.
	/// </summary>
	public void QuestYes() {
		// DeleteAll also clears FL and FU, so the rating question can appear again later.
		if (questionId == 0) {
			StartCoroutine (Loader(true));
		}
		if (questionId == 1) {
			Application.Quit();
		}
		if (questionId == 2) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.raftsurvival");
			// After opening the rating page the menu returns, as if No was pressed.
			QuestNo();
		}
	}
	/// <summary>
	/// Raises the new game event.
	/// </summary>
	public void OnNewGame() {
		if (PlayerPrefs.GetInt ("FL") > 0) {
			QuestionPopup("Are you sure you want to start a new game?", 0);
		} else {
			// Without a save, a new game starts with no confirmation and nothing deleted.
			StartCoroutine(Loader(false));
		}
	}
	/// <summary>
	/// Raises the quit event.
	/// </summary>
	public void OnQuit() {
		QuestionPopup("Are you sure you want to leave the game?", 1);
	}
	/// <summary>
	/// Raises the continue game event.
	/// </summary>
	public void OnContinueGame() {
		StartCoroutine (Loader(false));
	}
	IEnumerator Loader(bool delete) {
		loadingImage.enabled = true;
		anim.SetTrigger ("Load");
		if (delete) {
			PlayerPrefs.DeleteAll();
		}
		// Waits 0.6 seconds so the "Load" animation can play before the scene changes.
		yield return new WaitForSeconds (0.6f);
		SceneManager.LoadScene("Game");
	}
}
