using UnityEngine;

/// <summary>
/// On each bottle. A ball entering an unbroken bottle breaks it and scores; a broken bottle lets
/// the ball pass.
/// </summary>
[System.Serializable]
public class BottleColider : MonoBehaviour {
	public bool isBroken;

	public virtual void OnTriggerEnter(Collider other){
		Player player = other.GetComponent<Player>();
		if(player == null || isBroken)
			return;
		isBroken = true;
		// Scored before ContinueHit raises the increment, so the first hit in a row is worth 1.
		PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + PlayerPrefs.GetInt("IncrementScore"));
		BottleGame game = GameObject.Find("BottleGame").GetComponent<BottleGame>();
		game.ContinueHit();
		game.StartCoroutine(game.GotHit(System.Array.IndexOf(game.BottlePlane, gameObject)));
		player.getHit();
	}
}
