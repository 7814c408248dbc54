using UnityEngine;

/// <summary>
/// On the wall behind the bottles: a ball that broke nothing on its way ends the row of hits. Every
/// ball is destroyed here.
/// </summary>
[System.Serializable]
public class BackWall : MonoBehaviour {

	public virtual void OnTriggerEnter(Collider other){
		Player player = other.GetComponent<Player>();
		if(player == null)
			return;
		if(!player.isHit)
			GameObject.Find("BottleGame").GetComponent<BottleGame>().MissHit();
		Destroy(other.gameObject);
	}
}
