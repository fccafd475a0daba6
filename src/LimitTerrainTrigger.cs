using UnityEngine;

/// <summary>
/// Child trigger of a LimitTerrain: tells it when the player reaches this limit and when it leaves it.
/// </summary>
public class LimitTerrainTrigger : MonoBehaviour {

	LimitTerrain limitTerrain;

	//Awake
	void Awake(){
		limitTerrain = GetComponentInParent<LimitTerrain> ();
	}

	//TRIGGER METHOD
	void OnTriggerEnter2D(Collider2D collision){
		if (collision.CompareTag ("Player")) {
			limitTerrain.PlayerOnTerrainLimit (collision);
		}
	}

	void OnTriggerExit2D(Collider2D collision){
		if (collision.CompareTag ("Player")) {
			limitTerrain.PlayerOffTerrainLimit ();
		}
	}
}
