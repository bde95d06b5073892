using UnityEngine;
using System.Collections.Generic;
using System;

/*
 * Script to render the facebook leaderboard.
 */

public class FBLeaderBoard : MonoBehaviour
{
	                                 /// <summary>
                                     /// Reference to the Menu game object, used to know if leaderboard is beeing seen.
											/// </summary>
	Menu menu;

                                     /// <summary>
                                     /// Skin attribute to draw the GUI.
		//                             </summary>
			public GUISkin skin;

                                     /// <summary>
                                     /// The dictionary with all scores. The key is the facebook id and
											/// the value is HighScore.
			//                         </summary>
			Dictionary<string,string> scoresDictionary = new Dictionary<string, string>();

			Vector3 dif;
			bool stoping;
			bool fingerMoved ;
		bool fingerStarted;
		Vector3 initialFingerPosition;
		Vector3 lastFingerPosition;


















                                     /// <summary>
                                     /// Should we show the leaderboard? This control everything,
													/// loading and unloading. Prefabs instantiations and destructions.
		//                             </summary>
			public bool showLeaderboard = false;

                                     /// <summary>
                                     /// Height of the text box. The ScrollView is made
														/// of many boxes of this size.
		//                                    </summary>
			float boxHeight = Screen.height * 0.07f;

			public float heightPercentage = 0.2f;
		public float widthPercentage = 0.8f;

                                     /// <summary>
                                     /// Spacing height between boxes. Like a padding, but from up to down.
														/// </summary>
		float spacingHeight = Screen.height * 0.1f;                                                                                    

    /// <summary>
    /// The scroll position while sroll view. This is just a referece to see where the
														/// user scrolled.
	//                                </summary>
			Vector2 scrollPosition = Vector2.zero;

	/// <summary>
    /// The y start, min and max of the ScrollBox.
		//                             </summary>
		public float yStart = Screen.height * 0.2f;
		public float yMin = Screen.height * 0.2f;
		public float yMax = Screen.height * 0.2f;


				/// <summary>
                                    /// The platform in wich we are running. 
				//                                    </summary>
					RuntimePlatform platform = Application.platform;
















	public float dragSpeed = 0.5f;

			void Start()
		{
			
				menu = GameObject.Find("Scripts").GetComponent<Menu>();
			
		}

	/// <summary>
    /// Calls it own actions and then set showLeaderboard = true so OnGUI can start drawing the GUI.
        //                     </summary>
			public void showScores()
		{



			//other variables
			scoresDictionary.Clear();
			// Sets the flag on Menu as well, so Menu can tell that the board is open.
			menu.showingLeaderboard = true;
			showLeaderboard = true;
			// The loading message shown while scores were fetched is removed once the board opens.
			GameObject loadingMessage = GameObject.Find("LoadingMessage(Clone)");
			Destroy(loadingMessage);
		}

		public void hideScores()
		{
				menu.showingLeaderboard = false;
				showLeaderboard = false;
			

		}
		

                                     /// <summary>
                                     /// The actual part that render the GUI.
                                     /// </summary>
		void OnGUI()
		{
			
		

			if(showLeaderboard)
			{

			

			

				GUISkin aux = GUI.skin;
				if(skin != null)
				{
					GUI.skin = skin;
				}

				// Draws the backdrop with the custom skin, then puts the previous skin back
				// straight away so the scroll rows start from the default skin.
				GUI.Box(new Rect(Screen.width * 0.05f,Screen.height * 0.05f,Screen.width*0.9f,Screen.height*0.9f)," ");
				GUI.skin = aux;
				
				int tableCount = FBHandler._playersScores.Count;
				float ScrollViewHeight = tableCount*spacingHeight + 50;
				
				// The content height grows by spacingHeight per row plus 50 pixels, e.g. 10
				// players at spacingHeight 100 gives 1050, so the view scrolls only when the rows
				// overflow the visible area.
				scrollPosition = GUI.BeginScrollView(new Rect(Screen.width*0.1f, Screen.height*0.15f, Screen.width*.8f, Screen.height*.8f), scrollPosition, new Rect(0,0,Screen.width*.7f, ScrollViewHeight));
				int count = 1;
				foreach(Dictionary<string,object> entry in FBHandler._playersScores)
				{


					// Each score entry is expected to hold a "user" dictionary with "id" and
					// "name" plus a "score" value; a missing key throws here and the rest of the
					// board is not drawn that frame.
					string id = (((Dictionary<string,object>)entry["user"])["id"]).ToString();
					string name = (((Dictionary<string,object>)entry["user"])["name"]).ToString();
					//--split the string name so we get JUST the firstname, to avoid big names problem
					string[] splitted = name.Split(' ');
					string score = entry["score"].ToString();



					
					// The signed-in player's row is shown in green and marked "(you)", while every
					// other row is yellow.
					if(id == FB.UserId) // player entry highlight
					{
						// Rows step down by spacingHeight while each box is only boxHeight tall,
						// so the gap between boxes is the difference between the two.
						GUI.Box(new Rect(0,spacingHeight*(count-1), Screen.width*0.8f, boxHeight), string.Empty);
						
						GUI.skin = skin;
						
						GUI.contentColor = Color.green; // score colors
						GUI.Label( new Rect(Screen.width*0.02f,spacingHeight*(count-1) + boxHeight/3 ,Screen.width*0.05f,boxHeight), count.ToString());
						GUI.Label(new Rect(Screen.width*0.3f, spacingHeight*(count-1) + boxHeight/3,Screen.width*0.2f, boxHeight) , splitted[0]+" (you)" );
						GUI.Label(new Rect(Screen.width*0.6f, spacingHeight*(count-1) + boxHeight/3, Screen.width*0.2f, boxHeight) , score );

						GUI.contentColor = Color.white;
						GUI.skin = aux;
						// The picture is drawn with the default skin, after the row's skin has
						// been put back; an id with no picture throws KeyNotFoundException.
						GUI.Label(new Rect(Screen.width*0.07f, spacingHeight*(count-1), boxHeight, boxHeight), FBHandler._playersPictures[id]); 
					
					}
					else // regural entry
					{

						GUI.Box(new Rect(0,spacingHeight*(count-1), Screen.width*0.8f, boxHeight), string.Empty);

						GUI.skin = skin;

						GUI.contentColor = Color.yellow;
						GUI.Label( new Rect(Screen.width*0.02f,spacingHeight*(count-1) + boxHeight/3 ,Screen.width*0.05f,boxHeight), count.ToString());
						GUI.Label(new Rect(Screen.width*0.3f, spacingHeight*(count-1) + boxHeight/3,Screen.width*0.2f, boxHeight) , splitted[0] );
						GUI.Label(new Rect(Screen.width*0.6f, spacingHeight*(count-1) + boxHeight/3, Screen.width*0.2f, boxHeight) , score );
					
						
						GUI.contentColor = Color.white;
						GUI.skin = aux;
						GUI.Label(new Rect(Screen.width*0.07f, spacingHeight*(count-1), boxHeight, boxHeight), FBHandler._playersPictures[id]); 
					
					}
					count ++;
					
				}
				
				GUI.EndScrollView();
				// The title is drawn outside the scroll view so it stays fixed while the rows
				// scroll.
				GUI.skin = skin;
				
				// The font size changes the shared skin asset itself, so it is restored at once or
				// every later label would use size 50.
				int oldSize = GUI.skin.label.fontSize;
				GUI.skin.label.fontSize = 50;
				GUI.contentColor = new Color(0.9f, 0.2f,0.3f,1);
				GUI.Label( new Rect(Screen.width*0.2f,Screen.height*0.07f, Screen.height*0.6f,Screen.height*0.2f),"HighScores" );
				GUI.skin.label.fontSize = oldSize;
				GUI.contentColor = Color.white;
				GUI.skin = aux;

				if(GUI.Button(new Rect(Screen.width*0.8f, Screen.height*0.07f,Screen.height*0.05f,Screen.height*0.05f), "X"))
				{
					hideScores();	

				}

			}

			
		}
		

	                             /// <summary>
	                             /// Gets the world position on plane.
	     //                        </summary>
	                             /// <returns>The world position on plane.</returns>
	                             /// <param name="screenPosition">Screen position.</param>
	                             /// <param name="z">The z coordinate.</param>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
	{
		
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		
		// This plane faces the camera's forward axis and passes through depth z; a ray parallel to
		// it makes Raycast fail with distance 0, so the camera's origin is returned.
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));         
		
		float distance;
		xy.Raycast(ray, out distance);
		
		return ray.GetPoint(distance);
	}
	/*
                                     /// <summary>
                                     /// Update is called once per frame, is where the controller is.
									/// </summary>
                                     /// <remarks>
                                     /// It allows you to drag and scroll the the GUI box.
                                     /// </remarks>
                                     */
		void Update()
		{

			if(showLeaderboard){

				//--this part handles keyboard input
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					hideScores();
				}	
				  
				
				if(platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
				{
					
					
					foreach(Touch touch in Input.touches) 
					{
						
						if(touch.phase == TouchPhase.Moved)
						{
							// On touch devices a drag is added straight to the scroll offset,
							// because OnGUI scroll views do not follow finger drags on their own.
							scrollPosition.y += touch.deltaPosition.y; //add the y delta to scrollposition.y
							
						}
					} 
				}
			}
		}

	
}
