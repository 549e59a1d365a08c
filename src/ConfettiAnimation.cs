/*
 * Spawns a burst of confetti each time the object is enabled and moves the pieces with a simple
 * physics step every FixedUpdate. CreateParticles instantiates random prefabs as children and
 * spreads them across the SpawnRect areas in order. Each piece gets a random velocity tilted from
 * straight up, a spin and a color. Re-enabling destroys the previous pieces first.
 */
using UnityEngine;
using UnityEngine.UI;
using JalvoVio;
using System.Collections.Generic;

public class ConfettiAnimation : MonoBehaviour {

	[SerializeField]int ammount;
	[SerializeField]float angleRange;

	[SerializeField]SpawnRect[] spawnRects;
	[SerializeField]GameObject[] prefabs;
	[SerializeField]Color[] colors;

	class ConfettiParticle {
		public Transform transform;
		public Vector2 velocity;
		public Vector3 rotationSpeed;
	}

	List<ConfettiParticle> particles;

	[SerializeField]float startSpeed = 100;
	[SerializeField]float startSpeedRandomFactor = 0.5f;
	[SerializeField]float startRotationSpeed = 10;
	[SerializeField]float rotationSpeedRandomFactor = 0.5f;
	[SerializeField]float dragFactor = 0.01f;
	[SerializeField]float gravity = 10;

	float scaleFactor;


	void OnEnable() {
		// Velocities are in canvas units; multiplying by the canvas's x lossy scale turns them
		// into world distance, so motion scales with the canvas.
		scaleFactor = GetComponentInParent<Canvas>().transform.lossyScale.x;
		ClearParticles();
		CreateParticles();
	}

	void FixedUpdate() {
		if (particles != null) {
			foreach (ConfettiParticle particle in particles) {
				// Drag opposes motion and grows with speed squared. At speed 100, dragFactor 0.01
				// and deltaTime 0.02, speed drops by 2.
				particle.velocity -= particle.velocity.normalized * Mathf.Pow(particle.velocity.magnitude,2) * Time.deltaTime * dragFactor;
				particle.velocity -= new Vector2(0,1) * gravity * Time.deltaTime;
				particle.transform.position += (Vector3)particle.velocity * Time.deltaTime * scaleFactor;
				// A world-space move can shift local z, so z is reset to keep pieces on the canvas
				// plane.
				particle.transform.localPosition = particle.transform.localPosition.ChangeZ(0);
				particle.transform.Rotate(particle.rotationSpeed * Time.deltaTime);
			}
		}
	}

	[System.Serializable]
	class SpawnRect {
		public Transform leftPointUp;
		public Transform leftPointDown;
		public Transform rightPointUp;
		public Transform rightPointDown;

		/// <summary>
		/// Uses one random x along both the top and bottom edges, then a random y between those
		/// points, so the four corners may form any quadrilateral.
		/// </summary>
		public Vector2 GetRandomPosition() {
			Vector2 position = new Vector2(Random.value,Random.value);
			Vector2 top = Vector2.Lerp(leftPointUp.position,rightPointUp.position,position.x);
			Vector2 bottom = Vector2.Lerp(leftPointDown.position,rightPointDown.position,position.x);
			Vector2 result = Vector2.Lerp(bottom,top,position.y);
			return result;
		}
	}

	void CreateParticles() {
		for (int i = 0; i < ammount; i++) {
			ConfettiParticle particle = new ConfettiParticle();
			//instantiate
			GameObject go = prefabs.RandomElement();
			GameObject newGo = Instantiate(go,transform);
			particle.transform = newGo.transform;
			particle.transform.SetParent(transform);
			//init position
			int idx = i / Mathf.Max(1, ammount / spawnRects.Length);
			SpawnRect rect = spawnRects[Mathf.Clamp(idx,0,spawnRects.Length-1)];
			newGo.transform.position = rect.GetRandomPosition();
			newGo.transform.localPosition = newGo.transform.localPosition.ChangeZ(0);
			//init particle params
			float angle = 0 + Random.Range(-angleRange/2, angleRange/2);
			// Angle 0 gives (0, 1), straight up; positive angles lean right.
			particle.velocity = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
			particle.velocity *= startSpeed* Random.Range((1-startSpeedRandomFactor),(1+startSpeedRandomFactor));
			particle.rotationSpeed = new Vector3(Random.value,Random.value,Random.value);
			particle.rotationSpeed *= startRotationSpeed* Random.Range((1-rotationSpeedRandomFactor),(1+rotationSpeedRandomFactor));
		
			newGo.GetComponent<Image>().color = colors.RandomElement ();
			newGo.transform.localScale = go.transform.localScale;
			particles.Add(particle);
		}
	}

	void ClearParticles() {
		if (particles != null) {
			foreach (ConfettiParticle particle in particles) {
				Destroy(particle.transform.gameObject);
			}
		}
		particles = new List<ConfettiParticle>();
	}
}
