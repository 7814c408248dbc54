/*
 * Fades a rendered object in while it drifts toward negative z, then destroys it two seconds after
 * Start records its spawn time.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeUP : MonoBehaviour
{
	private float life;

	private float BirthTime;

	public TimeUP()
	{
		life = 2f;
	}

	public virtual void Start()
	{
		BirthTime = Time.time;
		Color startColor = GetComponent<Renderer>().material.color;
		startColor.a = 0f;
		GetComponent<Renderer>().material.color = startColor;
	}

	public virtual void Update()
	{
		if (Time.time - BirthTime > life)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		Vector3 position = transform.position;
		position.z -= 0.05f;
		transform.position = position;
		Color color = GetComponent<Renderer>().material.color;
		// Alpha starts at 0 and rises 0.05 per frame, so it reaches 1 after 20 frames whatever the
		// frame rate.
		color.a += 0.05f;
		GetComponent<Renderer>().material.color = color;
	}
}
