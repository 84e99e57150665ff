/*
 * On Start, finds the scene object AdsScrollView and wires its child "close" so that a click
 * destroys the whole view.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Networking;

public class btnSet : MonoBehaviour {

	private GameObject goAdsScrollView;
	void Start() {
        // AdsScrollView must exist when Start runs, and it must have a child named "close".
        goAdsScrollView = GameObject.Find("AdsScrollView");
		SetupButton ();
	}


	private void SetupButton() {
		UIEventListener.Get(this.goAdsScrollView.transform.Find("close").gameObject).onClick += delegate(GameObject sender) {
			Destroy(this.goAdsScrollView);
		};
	}
}
