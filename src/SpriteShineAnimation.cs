/*
 * Sweeps a _ShineLocation value from 0 to 1 on the Image's material at speed units per second,
 * then waits 2 seconds and repeats.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpriteShineAnimation : MonoBehaviour
{


	public Image ToShine;
	public Material ShineMat;

	public float speed;

	float ShineLocation;

	bool Allow;
	// Start is called before the first frame update
	void Start()
	{
		ShineMat = ToShine.material;
		ShineLocation = 0;
		Allow = false;
		Invoke("AllowAnimate",2);

	}

	// Update is called once per frame
	void Update()
	{
		if (!Allow)
		{
			return;
		}

		// Example: with speed 0.5 a sweep lasts 2 seconds; the reset frame still adds one step
		// before the wait.
		if (ShineLocation >= 1)
		{
			ShineLocation = 0;
			Allow = false;
			Invoke("AllowAnimate", 2);
		}


		ShineLocation = ShineLocation + Time.deltaTime * speed;
		Debug.Log(ShineMat.GetFloat("_ShineLocation"));
		ShineMat.SetFloat("_ShineLocation",ShineLocation);
	}

	private void AllowAnimate()
	{
		Allow = true;
	}
}
