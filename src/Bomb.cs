using UnityEngine;

/// <summary>
/// On the bomb prefab: a ball entering it ends the round.
/// </summary>
[System.Serializable]
public class Bomb : MonoBehaviour {

	public virtual void OnTriggerEnter(Collider other){
		if(other.GetComponent<Player>() == null)
			return;
		BottleGame game = GameObject.Find("BottleGame").GetComponent<BottleGame>();
		game.StartCoroutine(game.BombHit());
	}
}
