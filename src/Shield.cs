/*
 * Destroys itself after a random 4 to 7 whole seconds. It flips the z velocity of whatever enters
 * its trigger and plays a sound.
 */
using UnityEngine;

[System.Serializable]
public class Shield : MonoBehaviour {
	float life;
	float BirthTime;
	public AudioClip reflectSound;
	
	public virtual void Start () {
		life = Random.Range(4,8);
		BirthTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(Time.time-BirthTime>life)
			Destroy(this.gameObject);
		
	}
	
	public virtual void OnTriggerEnter(Collider other){
		Debug.Log("shield hit");
		// Assumes every collider that enters has a Rigidbody.
		other.GetComponent<Rigidbody>().velocity = new Vector3(other.GetComponent<Rigidbody>().velocity.x,other.GetComponent<Rigidbody>().velocity.y,other.GetComponent<Rigidbody>().velocity.z*-1);
		GetComponent<AudioSource>().PlayOneShot(reflectSound);
	}
}
