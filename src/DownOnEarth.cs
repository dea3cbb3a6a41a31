/*
 * On hitting anything on layer 31, the object stops, loses its Rigidbody so physics no longer
 * moves it, and is reset to zero local rotation.
 */
using UnityEngine;

public class DownOnEarth : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.layer == 31) {
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			Destroy(GetComponent<Rigidbody>());
			transform.localRotation =Quaternion.Euler(0.0f,0.0f,0.0f);
		}
	}
}
