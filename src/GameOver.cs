/*
 * On a phone, the level reloads when the first touch ends, but only if a touch began earlier. In
 * the Windows editor, holding the mouse button reloads at once. Either way, the object then
 * destroys itself.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {


	bool started = false;

	RuntimePlatform platform = Application.platform;

	
	// Update is called once per frame
	void Update () {


		if(platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
		{
			if (Input.touchCount > 0)
			{
				
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					started = true;
				} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					
					if(started)
					{
						GameManager.ReloadLevel();
					
						Destroy(gameObject);
					}
				}
				
				
			}    
		
		}else if( platform == RuntimePlatform.WindowsEditor )
		{

				if(Input.GetMouseButton(0))
				{
					
					
					GameManager.ReloadLevel();
					Destroy (gameObject);
				}
		}
	
	
	}
}
