/*
 * Adds a MarkerBehaviourAR at startup, sets its scale range and speeds, builds it via
 * CubeSettings, then adds a click handler.
 */
using UnityEngine;

public class obrisatiTestdodavanjaKomponenti : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.AddComponent<MarkerBehaviourAR> ();
		GetComponent<MarkerBehaviourAR> ().mScaleMax = 5f;
		GetComponent<MarkerBehaviourAR> ().mScaleMin = 2f;
		// The chained assignment sets both speeds to 10.
		GetComponent<MarkerBehaviourAR> ().mOrbitMaxSpeed = gameObject.GetComponent<MarkerBehaviourAR> ().mGrowingSpeed = 10f;
		GetComponent<MarkerBehaviourAR> ().CubeSettings ();
		gameObject.AddComponent<onARMarkerClick> ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
