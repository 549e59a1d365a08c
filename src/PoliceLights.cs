/*
 * Pulses two groups of lights half a cycle apart: blue follows the curve at the phase and red at
 * phase + 0.5. Each light's scale and Light intensity (twice the curve value) follow that value.
 */
using UnityEngine;

public class PoliceLights : BaseAnimation {

	[SerializeField] MeshRenderer[] blueLights;
	[SerializeField] MeshRenderer[] redLights;
	[SerializeField] AnimationCurve alphaCurve;

	[SerializeField] float maxLightsScale = 1.5f;


	protected override void Calculate(float phase) {
		float value = alphaCurve.Evaluate(phase);
		// Phase + 0.5 can pass 1; the curve's wrap mode then decides the value.
		float otherPhase = phase + 0.5f;
		float otherValue = alphaCurve.Evaluate(otherPhase);
		SetLights(value, blueLights);
		SetLights(otherValue, redLights);
	}

	private void SetLights(float curveValue, MeshRenderer[] lights) {
		foreach (var light in lights) {
			light.transform.localScale = new Vector3(maxLightsScale,maxLightsScale,maxLightsScale) * curveValue;
			light.GetComponentInChildren<Light>().intensity =  2 * curveValue;
		}
	}
}
