/*
 * Shows or hides this object's children according to the Facebook login state, polling that state
 * every frame and toggling only when it changes.
 */
using UnityEngine;
using Facebook.Unity;

namespace tactical.socialmedia
{
public class ToggleFacebook : MonoBehaviour
{
	GameObject[] myChildren;
	bool isCurrentlyLoggedIn = false;
	[SerializeField]
	bool renderWhenOnline = true;
	
	// Use this for initialization
	void Start () 
	{
		// The true argument includes inactive children; index 0 is this object's own transform,
		// which ToggleChildren skips so the holder stays active.
		Transform[] children = this.gameObject.GetComponentsInChildren<Transform>(true) ;
		myChildren = new GameObject[children.Length];
		for (int i = 0; i < myChildren.Length; i++) 
		{
			myChildren[i] = children[i].gameObject;
		}
		if(FB.IsInitialized)
		{
			ToggleChildren(FB.IsLoggedIn);
		}
		else
		{
			// Before the SDK is initialized, the player is treated as logged out.
			ToggleChildren(false);
		}
	}

    void Update()
    {
        if (isCurrentlyLoggedIn != FB.IsLoggedIn)
        {
            ToggleChildren(FB.IsLoggedIn);
            return;
        }
    }
	
	private void ToggleChildren (bool isLoggedIn)
	{
		for (int i = 1; i < myChildren.Length; i++)
		{
			if(renderWhenOnline)
			{
				myChildren[i].SetActive(isLoggedIn);
			}
			else
			{
				myChildren[i].SetActive(!isLoggedIn);
			}
		}
		isCurrentlyLoggedIn = isLoggedIn;
	}
}
}
