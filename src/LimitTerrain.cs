using UnityEngine;

public class LimitTerrain : MonoBehaviour {

	//Components
	public PlayerMovement playerMovement;

	//Bools
	bool playerOnLimit;
	bool playerOnLeftSide, playerOnRightSide;

	//--------------------------------------------------------
	void Update () {
		if (playerOnLimit) { StopPlayer (); }	
	}

	//This method is called by the childs scripts
	public void PlayerOnTerrainLimit (Collider2D coll) {
		playerMovement.StopPlayer ();
		playerOnLimit = true;

		//Get left or right side colliders
		if (transform.position.x < coll.transform.position.x) {
			playerOnLeftSide = true;
		} else if(transform.position.x > coll.transform.position.x){
			playerOnRightSide = true;
		}
	}

	//This method is called by the childs scripts when the player leaves the limit
	public void PlayerOffTerrainLimit () {
		playerOnLimit = false;
		playerOnLeftSide = false;
		playerOnRightSide = false;
	}

	//Making the player unable to go up on ledge
	void StopPlayer(){
		if (playerOnLeftSide && playerMovement.swipeValueHor > 0) {
			playerMovement.StopPlayer ();
		} else if (playerOnRightSide && playerMovement.swipeValueHor < 0) {
			playerMovement.StopPlayer ();
		}
	}

}
