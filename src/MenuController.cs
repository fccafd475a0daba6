using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	//Edited based on current screen, on awake
	int currScene;
	Scene currSceneName;

	[Header("=== LOAD SCENE ===")]
	public bool isLoadScene;

	[Header("=== MAIN SCENE ===")]
	public bool isMainScene;
	public GameObject credits;
	public GameObject logo;
	public GameObject dust;
	public GameObject restorePurchasesButton;

	[Header("=== MENU SCENE ===")]
	public bool isMenuScene;
	public GameObject[] buttons;
	public Color32 enabledButton;

	[Header("=== PURCHASE SETTINGS ===")]
	public bool isPurchaseScene;

	public GameObject purchaseButton;
	public GameObject bonusSceneButton;
	public GameObject purchasePanel;
	public GameObject restorePurchasePanel;

	[Header("=== BOTH SCENES ===")]
	public GameObject purchsePanel;

	public GameObject panelButtons;

	//---------------------------------------------------------------------
	//Awake
	void Awake(){
		
		//IAP
		PlayerPrefs.GetInt ("Prefs_purchaseStatus", 0);
		PlayerPrefs.GetInt ("Prefs_firstGame", 0);
		PlayerPrefs.GetInt ("Prefs_fromSceneNum", 0);

		//Sets the Menu_Controller script to MenuScene and MainScene
		currScene = PlayerPrefs.GetInt ("Prefs_currentScene", 0);
		currSceneName = SceneManager.GetActiveScene ();

		//Scene to go just after the Company Logo
		if (isLoadScene) {
			StartCoroutine(GoToMainScene());
		}

		//Checks the button status
		if (isMenuScene) {
			ButtonsMenuStatus ();
		} else if (isMainScene) {
			ButtonsMainStatus ();
		} else if (isPurchaseScene) {
			PurchaseSceneStatus ();
		}
	}

	//Change Scene by name
	IEnumerator GoToMainScene(){
		PlayerPrefs.SetInt ("Prefs_playBgMusic", 0);

		yield return new WaitForSeconds(3.5f);
		//If is the first game goes to Scene_0 and stay there until the user clicks on the fireflys
		//After clicked it goes to the Scene_Main
		if (PlayerPrefs.GetInt ("Prefs_firstGame") == 0) {
			PlayerPrefs.SetInt ("Prefs_firstGame", 1);
			SceneManager.LoadScene ("Scene_0");
		} else {
			SceneManager.LoadScene ("Scene_Main");
		}
	}

	///Scenes buttons status
	///Enable buttons and change its color
	///Invert button color when purchase is done
	void ButtonsMenuStatus(){

		//Enables the buttons based on the scene number
		for (int i = 0; i <= 8; i++) {
			PlayerPrefs.GetInt ("Prefs_scene_" + (i + 1) + "_Completed", 0);
		} 

		// Completing scene i+1 unlocks button i+1; buttons[0] is never touched here and the array
		// needs at least 9 entries.
		for (int i = 0; i < 8; i++) {
			if (PlayerPrefs.GetInt ("Prefs_scene_" + (i + 1) + "_Completed") == 1) {
				buttons [i + 1].GetComponent<Button> ().enabled = true;
				buttons [i + 1].GetComponent<Image> ().color = enabledButton;
			}
		}

		//IAP
		if (PlayerPrefs.GetInt ("Prefs_purchaseStatus") == 1) {
			purchaseButton.SetActive (false);
			bonusSceneButton.SetActive (true);
		}
	}

	///Main scene buttons
	void ButtonsMainStatus(){
		//Hide purchase button in MainScene if it was made a purchase
		if (PlayerPrefs.GetInt ("Prefs_purchaseStatus") == 1) {
			purchaseButton.SetActive (false);
		}
	}

	///Purchase panel logic
	void PurchaseSceneStatus(){
		// Values 1 and 2 open the purchase panel, 3 the restore panel; anything else shows
		// neither.
		if (PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 1 || PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 2) {
			purchasePanel.SetActive (true);
		} else if (PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 3) {
			restorePurchasePanel.SetActive (true);
		}
	}

	//Change scene button
	public void GoToScene(string sceneName){
		SceneManager.LoadScene(sceneName);
	}

	//Change scene button used to load scenes on MenuScene with music stop
	public void GoToSceneFromScenesButtons(string sceneName){
		DestroyMenuMusic ();
		SceneManager.LoadScene(sceneName);
	}

	//Returns to LastScene played
	public void ContinueButton(){
		DestroyMenuMusic ();
		SceneManager.LoadScene ("Scene_" + currScene);
	}

	//Show the Credits in MainScene
	public void CreditsButton(){
		panelButtons.SetActive (false);
		logo.SetActive (false);
		dust.SetActive (false);
		credits.SetActive (true);
		//IAP - Restore Purchase
		restorePurchasesButton.SetActive (false);
	}

	//Close the Credits in MainScene
	public void CloseCreditsButton(){
		credits.SetActive (false);
		panelButtons.SetActive (true);
		logo.SetActive (true);
		dust.SetActive (true);
	}

	//IAP purchase panel
	public void PurchasePanelButton(int sceneNum){
		// Remembers the caller so closing the panel returns to it: 1 and 3 to Scene_Main, 2 to
		// Scene_Menu.
		PlayerPrefs.SetInt ("Prefs_fromSceneNum", sceneNum);
		SceneManager.LoadScene ("Scene_Purchase");
	}

	//Close Purchase Panel button
	public void ClosePurchasePanelButton(){
		//Go to the respectives scene, based in the different num sents by the PurchasePanelButton
		if (PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 1 || PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 3) {
			SceneManager.LoadScene ("Scene_Main");
		} else if (PlayerPrefs.GetInt ("Prefs_fromSceneNum") == 2) {
			SceneManager.LoadScene ("Scene_Menu");
		}
	}

	//Restore Purchases panel button
	public void RestorePurchasesPanelButton(int sceneNum){
		PlayerPrefs.SetInt ("Prefs_fromSceneNum", sceneNum);
		SceneManager.LoadScene ("Scene_Purchase");
	}

	//Open URL button
	public void OpenURL(string url){
		Application.OpenURL (url);
	}

	//Android only, open Google Play URL button
	public void RateAPPButton(){
		Application.OpenURL ("market://details?id=APP_PACKAGE_ID");
	}

	//Used with the buttons on LeveBackgroundPuzzle
	void DestroyMenuMusic(){
		// Finds the music object by name, so it must be named "MusicMenu".
		Destroy(GameObject.Find ("MusicMenu"));
	}

}
