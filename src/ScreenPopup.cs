using UnityEngine;

/// <summary>
/// A backdrop whose only job is to be active while a popup is open.
/// </summary>
public class ScreenPopup : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowScreen()
    {
        gameObject.SetActive(true);
    }
    public void HideScreen()
    {
        gameObject.SetActive(false);
    }
}
