/*
 * A level editor for a grid of bricks. On Start it fills the board with rows of Inactive bricks
 * and lays out menu bricks below them, one per listed role and one per sprite; in edit mode it
 * then loads a saved level in place of that grid. Each frame, Update passes the first touch or the
 * held mouse position to checkTouch. checkTouch hit-tests the board and sends the current role,
 * sprite, physics and movement settings to the hit brick through SendMessage, and OnGUI's controls
 * change those settings. Until editing starts, changing brick size or spacing wipes and
 * regenerates the grid. Save walks BricksList into a Level, writes it through _LevelSaveLoad, and
 * then either uploads it with a cropped screenshot or reports a local save.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LE_UserBricksManager : MonoBehaviour {

	public GUISkin skin;
	public GameObject brickPrefab;
	/// <summary>
	/// World size each board brick gets through setBrickScale; together with spacing it is also the
	/// step between columns and rows.
	/// </summary>
	public float brickXScale = 2f;
	public float brickYScale = 0.75f;
	public float spacing = 0.01f;
	/// <summary>
	/// Half-width of the board: CalcCoordinates keeps column centres between -width and +width.
	/// Start sets it to 12 for administrators before FillMap runs.
	/// </summary>
	public int width = 10;
	public int menuWidth = 10;
	/// <summary>
	/// Top of the board: the first row's centre sits at heigth - brickYScale/2.
	/// </summary>
	public int heigth = 25;
	/// <summary>
	/// FillMap stops adding rows once its row counter drops to this value. The menu starts at
	/// minHeight - spaceBetweenBricksMenu.
	/// </summary>
	public int minHeight = 7;
	public float spaceBetweenBricksMenu = 2f;
	public float spacingMenu = 0.5f;
	
	//Min valid level
	public int minDestrutibleBricks = 1;
	/// <summary>
	/// Only an upload is checked against these: it needs at least minValidBricks non-Inactive
	/// bricks, and at least minDestrutibleBricks that are neither Indestructible nor HardBrick.
	/// </summary>
	public int minValidBricks = 5;
	
	/// <summary>
	/// These timing values are copied into the level data on Save and read back on Load; nothing
	/// else in this class uses them.
	/// </summary>
	public bool grow = true;
	public bool decreaseTime = true;
	public float deltaTime = 5f;
	public float minDeltaTime = 2f;
	public int nGrows;

	//Estas variaveis são usadas no calculo das colunas e linhas da grid	
	private float xMin;
	/// <summary>
	/// xMin and xMax bound the column centres. actualX and actualY are the cursor for
	/// AddBrick(int,int), and actualY is also the height at which AddLine spawns each new row.
	/// </summary>
	private float xMax;
	private float actualX;
	private float actualY;

	/// <summary>
	/// Applied to every brick that is touched in normal mode or cloned.
	/// </summary>
	public GameManager.BrickRole actualRole = GameManager.BrickRole.RandomRole;
	public GameManager.BrickSprite actualSprite = GameManager.BrickSprite.Red;
	/// <summary>
	/// Every board brick spawned by AddLine, the AddBrick overloads or Clone; Save, CleanLevel and
	/// AddLine work only on this list. Destroyed entries compare equal to null in Unity, which is
	/// why AddLine prunes them.
	/// </summary>
	List<GameObject> BricksList = new List<GameObject>();
	/// <summary>
	/// Menu bricks, kept apart so CleanLevel and Save never touch them.
	/// </summary>
	List<GameObject> MenuBricksList = new List<GameObject>();

	//Level Save/Load
	private _LevelSaveLoad saveLoad;

	//GUI
	public string  levelName = "LevelName";
	/// <summary>
	/// Fetched in Start; PostWithScreenshot sends uploads through it.
	/// </summary>
	private PostData postData = null;
	/// <summary>
	/// Computed once in Start as fractions of Screen size. Several rects are shared by different
	/// controls depending on the mode, for example _spacingSlide and _NBricksSlide.
	/// </summary>
	private Rect _Save, _Load, _Send,_xScaleSlide, _yScaleSlide, _spacingSlide, _Apply, _LevelName;
	private Rect _PhysicsToggle, _GravitySlide, _GravitySlideB, _NBricksSlide;
	private Rect _MovingMode, _CircleToggle, _HeliceToggle, _CloneButton, _SelectButton;
	private Rect _MovSpeedSlide, _RotSpeedSlide;
	private Rect _MessageLabel;
	private Rect _OkMessage;
	private Rect _xScaleLabel, _yScaleLabel,_spacingLabel, _gravityLabel, _NBricksLabel, _MovSpeedLabel, _RotSpeedLabel;

	//If we are editing a level we probably don't need to set brickspacing
	private bool startedEditing = false;
	//Physics
	public bool physics = false;
	public float gravityScale = 0.005f;
	/// <summary>
	/// OnGUI compares the sliders against these to detect a size change. With the default spacing
	/// of 0.01, lastSpacing differs, so the first OnGUI pass before editing rebuilds the grid that
	/// Start filled.
	/// </summary>
	private float lastXScale = 2f;
	private float lastYScale = 0.75f;
	private float lastSpacing = 0.1f;

	//Audio
	private AudioManager audioManager;
	
	//Moving
	private bool movingActive = false;
	private bool movingCircle = false;
	public bool ignoreWallsCollision = false;
	public float movingSpeed = 1f;
	public float hDir = 1f;
	public float vDir = 0f;
	public float rotationSpeed = 0f;
	public float radius = 1f;
	private bool helice = false;
	private int nBricksAround = 1;
	/// <summary>
	/// When true, a touch only records lastBrick and does not paint the brick.
	/// </summary>
	private bool selectMode = false;
	private float centerX;
	private float centerY = 10f;
	
	/// <summary>
	/// Sent through setRotation to every touched or cloned brick.
	/// </summary>
	public float startRotation = 0f; 

	/// <summary>
	/// The last collider checkTouch hit, in either mode; Clone copies it.
	/// </summary>
	public GameObject lastBrick;
	
	//Screenshot
	public bool waitforScreenShot;
	private byte[] screenShot;
	
	/// <summary>
	/// Sent on every touch and clone. ConfigureBrick sends its own nHits only to HardBrick bricks.
	/// </summary>
	public int nHitsNeeded = 2;
	
	/// <summary>
	/// Read once when the component is created; Update branches on it.
	/// </summary>
	private RuntimePlatform platform = Application.platform;
	
	//GUI
	void OnGUI(){
		
		if(skin!=null){
			GUI.skin = skin;
		}
		
		// Limited to 25 characters; the name is used as the save name and, in screenshot mode, as
		// the PNG file name.
		levelName = GUI.TextField(_LevelName,levelName, 25);
		
		if (GUI.Button(_Save,"Save")){
				audioManager.PlayButtonSound();
				Save(false);
		}
		if (GUI.Button(_Send,"Upload")){
				audioManager.PlayButtonSound();
				Save(true);
		}
		
		// Select and Clone are drawn only for administrators.
		if(GameManager.ADMINISTRATOR){
			if(selectMode){
				if (GUI.Button(_SelectButton,"Normal")){
					audioManager.PlayButtonSound();
					selectMode = false;
				}
			}else{
				if (GUI.Button(_SelectButton,"Select")){
					audioManager.PlayButtonSound();
					selectMode = true;
				}
			}
			
			if(GUI.Button(_CloneButton,"Clone")){
				audioManager.PlayButtonSound();
				Clone();
			}
		}
		
		if(!movingActive){	
			if(GameManager.ADMINISTRATOR){
				if (GUI.Button(_MovingMode,"Moving")){
					audioManager.PlayButtonSound();
					movingActive = true;
				}
				
				// The start-rotation slider reuses _spacingSlide. It appears only once editing has
				// started, when the spacing slider is hidden, so the two never draw together.
				if(startedEditing){
					startRotation = GUI.HorizontalSlider(_spacingSlide, startRotation, -90, 90);
					GUI.Label(_spacingLabel,"Start Rotation");
				}
			}
			
			physics = GUI.Toggle(_PhysicsToggle,physics," Physics");
			
			GUI.Label(_gravityLabel,"Gravity");
			gravityScale = GUI.HorizontalSlider(_GravitySlide, gravityScale, 0.0f, 0.02f);
			
			// The size sliders show only before editing starts, whether that is the first painted
			// brick or a Load in edit mode.
			if(!startedEditing){
				brickXScale = GUI.HorizontalSlider (_xScaleSlide, brickXScale, 0.5f, 2.8f);
				GUI.Label(_xScaleLabel,"Width");
				
				brickYScale = GUI.HorizontalSlider(_yScaleSlide, brickYScale, 0.5f, 2.8f);
				GUI.Label(_yScaleLabel,"Height");
			
				spacing = GUI.HorizontalSlider(_spacingSlide, spacing, 0.01f, 2.0f);
				GUI.Label(_spacingLabel,"Spacing");
			
				// A size change destroys every board brick, resets the cursor and regenerates
				// Inactive rows, so any painting done so far is lost. Painting sets
				// startedEditing, which hides these sliders and freezes the layout.
				if(brickXScale!=lastXScale || brickYScale!=lastYScale || spacing!=lastSpacing ){
					CleanLevel();
					CalcCoordinates();
					FillMap();
					
					lastXScale = brickXScale;
					lastYScale = brickYScale;
					lastSpacing = spacing;
				}
			}
		
		}else{
			
			if(GameManager.ADMINISTRATOR){
				if (GUI.Button(_MovingMode,"Fixed")){
					audioManager.PlayButtonSound();
					movingActive = false;
				}
			}
			physics = GUI.Toggle(_PhysicsToggle,physics," Physics");
			movingCircle = GUI.Toggle(_CircleToggle,movingCircle," Circle");
			
			// Straight-line movement: direction components from -1 to 1, speed from 0 to 3 and
			// rotation speed from 0 to 90, plus the start rotation on the _NBricksSlide rect.
			if(!movingCircle){
				
				hDir = GUI.HorizontalSlider (_xScaleSlide, hDir, -1f, 1f);
				GUI.Label(_xScaleLabel,"HDir");
				
				vDir = GUI.HorizontalSlider(_yScaleSlide, vDir, -1f, 1f);
				GUI.Label(_yScaleLabel,"VDir");
			
				movingSpeed = GUI.HorizontalSlider(_MovSpeedSlide, movingSpeed , 0f, 3f);
				GUI.Label(_MovSpeedLabel,"Speed");
				
				rotationSpeed = GUI.HorizontalSlider(_RotSpeedSlide, rotationSpeed, 0f, 90f);
				GUI.Label(_RotSpeedLabel,"RotSpeed");
				
				startRotation = GUI.HorizontalSlider(_NBricksSlide, startRotation, -90, 90);
				GUI.Label(_NBricksLabel,"SRot="+startRotation.ToString());
				
			}else{
				
				helice = GUI.Toggle(_HeliceToggle, helice," Helice");
				
				hDir = GUI.HorizontalSlider (_xScaleSlide, hDir, -1f, 1f);
				GUI.Label(_xScaleLabel,"Direction");
				
				radius = GUI.HorizontalSlider(_yScaleSlide, radius, 1f, 9f);
				GUI.Label(_yScaleLabel,"Radius");
				
				rotationSpeed = GUI.HorizontalSlider(_spacingSlide, rotationSpeed, 0f, 90f);
				GUI.Label(_spacingLabel,"RotSpeed");
				
				// The cast truncates the slider value, so the result runs from 1 to 20 and reaches
				// 20 only at the slider's end.
				nBricksAround = (int)GUI.HorizontalSlider(_NBricksSlide, nBricksAround , 1, 20);
				GUI.Label(_NBricksLabel,nBricksAround.ToString());
				
			}
		}
	}

	/// <summary>
	/// lastBrick is set only by checkTouch, so a brick has to be touched first; until then Clone does
	/// nothing. Instantiate copies the transform, so the clone sits where the original is.
	/// </summary>
	private void Clone(){
		if(lastBrick == null)
			return;
		GameObject tmp = (GameObject)Instantiate(lastBrick);
		// The copy gets the editor's current settings, not those of the original brick, just as a
		// painted brick does.
		tmp.transform.gameObject.SendMessage("setRole",actualRole);
		tmp.transform.gameObject.SendMessage("setSpriteS",actualSprite);
		tmp.transform.gameObject.SendMessage("setPhysics",physics);
		tmp.transform.gameObject.SendMessage("setNHits",nHitsNeeded);
		tmp.transform.gameObject.SendMessage("setMoving",movingActive);
		tmp.transform.gameObject.SendMessage("setRotation",startRotation);
		
		if(movingActive){
			tmp.transform.gameObject.SendMessage("setHDirection",hDir);
			tmp.transform.gameObject.SendMessage("setVDirection",vDir);
			tmp.transform.gameObject.SendMessage("setRotationSpeed",rotationSpeed);
			tmp.transform.gameObject.SendMessage("setCircleMode",movingCircle);
			
			if(movingCircle){
				tmp.transform.gameObject.SendMessage("setRadius",radius);
				tmp.transform.gameObject.SendMessage("setNBricksAround",nBricksAround);
				tmp.transform.gameObject.SendMessage("setHelice",helice);
			}else{
				tmp.transform.gameObject.SendMessage("setSpeed",movingSpeed);
			}
		}
		// Adding the clone to BricksList makes Save store it and CleanLevel destroy it.
		BricksList.Add(tmp);
	}
	
	IEnumerator SendWithScreenshot (string levelName, string path_to_level){

		// ReadPixels needs the frame fully rendered, so capture waits for the end of the frame.
		yield return new WaitForEndOfFrame();
		
		Texture2D texture = new  Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		texture.ReadPixels ( new Rect(0, 0, Screen.width, Screen.height), 0, 0);
	    texture.Apply();
	
		yield return 0;		
		
		screenShot = texture.EncodeToPNG();
		waitforScreenShot = false; 
		
		// The full-screen PNG is passed on with the level path; the returned flag is not used
		// here.
		bool success = SendEmail.SendLevelAttachment(levelName,path_to_level,screenShot);
	}
	
    IEnumerator PostWithScreenshot (string levelName, string _data) {
       
        yield return new WaitForEndOfFrame();
        
		// ReadPixels measures from the bottom-left, so a rect starting at 0.4·Screen.height
		// captures the upper 60% of the screen, above most of the GUI. For example, at a height of
		// 1080 it reads 648 rows starting at y=432.
		int height = (int)(0.6f*Screen.height);
		int width  = Screen.width;
		
        Texture2D texture = new  Texture2D (width,height,TextureFormat.RGB24, false);
		
       texture.ReadPixels ( new Rect(0, (int)(0.4f*Screen.height), Screen.width, height), 0, 0);
       texture.Apply();

       yield return 0;		
	
		screenShot = texture.EncodeToPNG();	
		// The texture is freed once it is encoded; only the PNG bytes are kept.
		Destroy(texture);   
		
		waitforScreenShot = false;
		// Uploads the name, the encrypted level string and the PNG together.
		postData.Post(levelName,_data, screenShot);
    }
	
	IEnumerator SaveScreenshot (string levelName){

		yield return new WaitForEndOfFrame();
		
		int height = (int)(0.6f*Screen.height);
		int width  = Screen.width;
		
       Texture2D texture = new  Texture2D (width,height,TextureFormat.RGB24, false);
		
       texture.ReadPixels ( new Rect(0, (int)(0.4f*Screen.height), Screen.width, height), 0, 0);
       texture.Apply();

       yield return 0;		
	
		screenShot = texture.EncodeToPNG();		
		// A relative path, so the PNG is written next to the process's working directory as
		// levelName.png.
		System.IO.File.WriteAllBytes (levelName+".png", screenShot);
		
		Destroy(texture);
		waitforScreenShot = false;
	}
	
	private void Save(bool send){

		// Counted on every Save or Upload click, even when the upload is then refused.
		GameManager.IncreaseCreatedLevels();
		
		Level level = new Level();
  
		level._lData.gravityScale = gravityScale;
		level._lData.brickXScale = brickXScale;
		level._lData.brickYScale= brickYScale;
		level._lData.decreaseTime = decreaseTime;
		level._lData.deltaTime = deltaTime;
		level._lData.grow = grow;
		level._lData.minDeltaTime = minDeltaTime;
			
		level._lData.name = levelName;
		level._lData.nGrows = nGrows;
		level._lData.spacing = spacing;
			
		//Used for Min Level Validation
		int nBricks = 0;
		int nDestrutibleBricks = 0;
		int nTotalBricks = 0;
		
		//Loop all bricks and save onto the level
		foreach(GameObject b in BricksList){
			
			LE_UserBrick tmp = b.GetComponent<LE_UserBrick>();
			
			if(tmp!=null){
				
				int role = tmp.getRole();
				int sprite = tmp.getSprite();
				bool physics = tmp.getPhysics();
				int nHits = tmp.getNHitsNeeded();
				bool moving = tmp.getIsMoving();
				float rotation = tmp.getRotation();
				
				if(moving){
					bool circle = tmp.getCircleMode();
					
					if(circle){
					 	float hDirection = tmp.getHDirection();
						float rotSpeed = tmp.getRotationSpeed();
						bool IgnoreWallsCollisions = tmp.getIgnoreWallsCollisions();
						float _radius = tmp.getRadius();
						int _nBricksAround = tmp.getNBricksAround();
						bool _helice = tmp.getHelice();
						
						Vector3 position = b.transform.position;
						
						// Circle bricks are stored with direction, radius, rotation speed, brick
						// count and the helice flag; no start rotation is stored for them.
						level.addCircle(nBricks, position, role, sprite, physics, hDirection, _radius, rotSpeed, IgnoreWallsCollisions,_nBricksAround,_helice,nHits);
					}else{
						float hDirection = tmp.getHDirection();
						float vDirection = tmp.getVDirection();
						float speed = tmp.getMovingSpeed();
						float rotSpeed = tmp.getRotationSpeed();
						bool IgnoreWallsCollisions = tmp.getIgnoreWallsCollisions();
					
						// circle is always false on this path, and radius is this manager's field
						// rather than a value read from the brick.
						level.addMovingBrick(nBricks, b.transform.position, role, sprite, physics, hDirection,vDirection,circle,radius,speed,IgnoreWallsCollisions,nHits, rotSpeed, rotation);
					}
					
				}else{
					level.addBrick(nBricks, b.transform.position, role, sprite, physics, nHits, rotation);
				}
				nBricks++;
			}
			/*Why destrutible? Because we do not want a user to create a level with all
			 * bricks indestructibles*/
			if(tmp!=null && tmp.getRole()!=(int)GameManager.BrickRole.Inactive){
				nTotalBricks++;
				//We need a minimum of 1 destrutible (non hard) base
				if(tmp.getRole()!=(int)GameManager.BrickRole.Indestructible && tmp.getRole()!=(int)GameManager.BrickRole.HardBrick ){
					nDestrutibleBricks++;
				}
			}
		}
		//Save level so i can se what it looks like in editor
		saveLoad.setName (levelName);
		saveLoad.SaveLevel(level);
		
		//Reset the leveldata in order to force level reload
		GameManager.ResetLevelSaveData(levelName);
		
		if(send){
			
			// A failed check returns without any message to the user.
			if(nTotalBricks < minValidBricks){
				return;
			}
			if(nDestrutibleBricks < minDestrutibleBricks){
				return;
			}
			
			//Convert Level to a string
			string data = saveLoad.getDataToSaveEncrypted(level);
			
			StartCoroutine(PostWithScreenshot(levelName,data));
		}else{
			
			// In screenshot mode, a local save writes a PNG in place of showing the popup.
			if(GameManager.SCREENSHOTMODE){
				StartCoroutine(SaveScreenshot(levelName));
			}else{
				GameManager.PopUpMessage("Saved!");
			}
		}
		
	}
	
	private void Load(){
		
		//Load Level into the saveLoad object
		saveLoad.setName(levelName);
		// The scales must be restored before CalcCoordinates and the Add calls, because the
		// Configure methods read brickXScale and brickYScale for setBrickScale.
		Level level = saveLoad.LoadLevel();
		
		print(level._lData.brickXScale);
			
		gravityScale = level._lData.gravityScale;
		brickXScale = level._lData.brickXScale;
		brickYScale= level._lData.brickYScale;
		decreaseTime = level._lData.decreaseTime;
		deltaTime = level._lData.deltaTime;
		grow = level._lData.grow;
		minDeltaTime = level._lData.minDeltaTime;
		levelName = level._lData.name;
		nGrows = level._lData.nGrows;
		spacing = level._lData.spacing;
		
		//While loading, clean everything and load
		CleanLevel();
		CalcCoordinates();
		
		// Bricks are recreated at their saved x and y, with z set to 0.
		foreach(BrickContainer brick in level._lData.BricksTypeList){
			AddBrick(brick.position, (int)brick.role, (int)brick.sprite, brick.getNHitsNeeded(), brick.physics, false, brick.getRotation());
		}
		foreach(MovingBrickContainer movingBrick in level._lData.MovingBricksTypeList){
			AddMovingBrick(movingBrick.position, (int)movingBrick.role, (int)movingBrick.sprite, movingBrick.physics, movingBrick.isCirclePath, movingBrick.hDirection, movingBrick.vDirection, movingBrick.speed, movingBrick.radius, movingBrick.ignoreWallsCollisions, movingBrick.getNHitsNeeded(), movingBrick.getRotationSpeed(), movingBrick.getRotation());
		}
		
		foreach(CircleContainer circle in level._lData.CirclesTypeList)
		{
			// The saved speed goes in as the speed argument, which ConfigureCircleBrick sends as
			// setRotationSpeed.
			AddCircleBrick(circle.position, (int)circle.role, (int)circle.sprite, circle.physics,circle.getHDirection(),circle.getSpeed(),circle.getRadius(),circle.ignoreWallsCollisions,circle.getNBricksAround(),circle.getHelice(),circle.getNHitsNeeded());
		}		
	}
	
	private void CleanLevel(){
		foreach(GameObject b in BricksList){
			// Unity destroys these objects at the end of the frame; the list is cleared right away
			// so no later step sees them.
			Destroy(b);
		}
		BricksList.Clear();
	}
	//Different initial position if level is empty
	private void CalcCoordinates(){
		// With width 10, brickXScale 2 and brickYScale 0.75, this gives xMin=-9, xMax=9,
		// actualY=24.625. actualX starts at xMax, so the first AddBrick(int,int) call places a
		// brick there before wrapping.
		xMin = -width+brickXScale/2f;
		xMax = width-brickXScale/2;
		
		actualX = width-brickXScale/2; 
		actualY = heigth-brickYScale/2; 
	}
	
	private void ConfigureBrick(GameObject brick, GameManager.BrickRole role, GameManager.BrickSprite sprite, bool physics = false, bool isMenu = false, int nHits = 2, float rotation = 0f){
		
		// setBricksManager hands this manager to the brick through SendMessage.
		brick.SendMessage("setRole", role);
		brick.SendMessage("setBricksManager",this);
		// A hit count is sent only to HardBrick; other roles keep whatever the prefab has.
		if(role == GameManager.BrickRole.HardBrick)
			brick.SendMessage("setNHits",nHits);
		
		//If Menu, scale up width + spacing;
		if(isMenu){
			// Menu bricks are drawn 1.3 times larger than board bricks.
			brick.SendMessage("setBrickScale",new Vector3(brickXScale*1.3f,brickYScale*1.3f,1));
		}else{
			brick.SendMessage("setBrickScale",new Vector3(brickXScale,brickYScale,1));
		}
		
		// specificSprite means "send no sprite", so the prefab or role decides the look.
		if(sprite!=GameManager.BrickSprite.specificSprite){
			brick.SendMessage("setSpriteS",sprite);
		}
		
		brick.SendMessage("setPhysics",physics);
		
		brick.SendMessage("setRotation",rotation);
		
		brick.SendMessage("setMenu",isMenu);
	}
	
	//Demasiados parametros? ..
	private void ConfigureMovingBrick(GameObject brick, GameManager.BrickRole role, GameManager.BrickSprite sprite, bool physics, bool isCircle,float hDirection, float vDirection, float speed, float radius, bool IgnoreWallsCollisions,int nHits, float rotSpeed, float _rotation){
		
		brick.SendMessage("setRole", role);
		brick.SendMessage("setBricksManager",this);
		// Unlike ConfigureBrick, moving bricks are sent the hit count whatever their role.
		brick.SendMessage("setNHits", nHits);
		brick.SendMessage("setBrickScale",new Vector3(brickXScale,brickYScale,1));
		
		if(sprite!=GameManager.BrickSprite.specificSprite){
			brick.SendMessage("setSpriteS",sprite);
		}
		
		brick.SendMessage("setPhysics",physics);
		brick.SendMessage("setMoving", true);
		brick.SendMessage("setHDirection",hDirection);
		brick.SendMessage("setVDirection",vDirection);
		brick.SendMessage("setSpeed",speed);
		brick.SendMessage("setRotationSpeed",rotSpeed);
		brick.SendMessage("setRadius",radius);
		// The circle flag and radius are sent even for straight-line movement; the brick receives
		// every moving setting.
		brick.SendMessage("setCircleMode",isCircle);
		brick.SendMessage("setIgnoreWallsCollisions",IgnoreWallsCollisions);
		
		brick.SendMessage("setRotation",_rotation);
		
		brick.SendMessage("setMenu",false);
	}
	
	private void ConfigureCircleBrick(GameObject brick, GameManager.BrickRole role, GameManager.BrickSprite sprite, bool physics, float hDirection, float speed, float radius, bool IgnoreWallsCollisions, int _nBricksAround, bool _helice,int nHits){
		
		brick.SendMessage("setRole", role);
		brick.SendMessage("setBricksManager",this);
		brick.SendMessage("setNHits", nHits);
		brick.SendMessage("setBrickScale",new Vector3(brickXScale,brickYScale,1));
		
		if(sprite!=GameManager.BrickSprite.specificSprite){
			brick.SendMessage("setSpriteS",sprite);
		}
		brick.SendMessage("setPhysics",physics);
		
		brick.SendMessage("setMoving", true);
		brick.SendMessage("setHDirection",hDirection);
		// The speed argument is sent as the rotation speed; no start rotation is sent to circle
		// bricks.
		brick.SendMessage("setRotationSpeed",speed);
		brick.SendMessage("setRadius",radius);
		brick.SendMessage("setCircleMode",true);
		brick.SendMessage("setIgnoreWallsCollisions",IgnoreWallsCollisions);
		brick.transform.gameObject.SendMessage("setNBricksAround",_nBricksAround);
		brick.SendMessage("setHelice",_helice);
		brick.SendMessage("setMenu",false);
	}
	
	//Called On Load
	private void AddBrick(Vector3 position, int role, int sprite, int nHits, bool physics = false, bool isMenu = false, float rotation = 0f){
		
		// Board bricks always start with the manager's rotation; the saved angle is then applied
		// through setRotation.
		GameObject brick = (GameObject)Instantiate(brickPrefab, new Vector3(position.x,position.y,0f), transform.rotation);
		ConfigureBrick(brick, (GameManager.BrickRole)role , (GameManager.BrickSprite)sprite, physics, isMenu, nHits, rotation);
		
		BricksList.Add(brick);
	}
	
	//Called on Load
	private void AddMovingBrick(Vector3 position, int role, int sprite, bool physics, bool isCircle,float hDirection, float vDirection, float speed, float radius, bool IgnoreWallsCollisions, int nHits, float rotSpeed, float _rotation){
		
		GameObject brick = (GameObject)Instantiate(brickPrefab, new Vector3(position.x,position.y,0f), transform.rotation);
		ConfigureMovingBrick(brick, (GameManager.BrickRole)role , (GameManager.BrickSprite)sprite, physics, isCircle,hDirection,vDirection,speed,radius,IgnoreWallsCollisions, nHits, rotSpeed, _rotation);
		
		BricksList.Add(brick);
	}
	
	private void AddCircleBrick(Vector3 position, int role, int sprite, bool physics, float hDirection, float speed, float radius, bool IgnoreWallsCollisions, int _nBricksAround, bool _helice, int nHits){
		
		GameObject brick = (GameObject)Instantiate(brickPrefab, new Vector3(position.x,position.y,0f), transform.rotation);
		ConfigureCircleBrick(brick, (GameManager.BrickRole)role , (GameManager.BrickSprite)sprite, physics,hDirection,speed,radius,IgnoreWallsCollisions,_nBricksAround,_helice, nHits);
		
		BricksList.Add(brick);
	}
	
	
	private void AddBrick(int role, int sprite){
		// Wraps to a new row when the cursor passes xMax. With xMin=-9, xMax=9 and a step of 2.01,
		// the cursor goes 9, then -9, -6.99 and so on, one row lower each time.
		if(actualX > xMax){
			actualX = xMin;
			actualY -= brickYScale+spacing;
		}
		
		GameObject brick = (GameObject)Instantiate(brickPrefab, new Vector3(actualX,actualY,0f), transform.rotation);
		ConfigureBrick(brick,(GameManager.BrickRole)role,(GameManager.BrickSprite)sprite, false, false);	
		
		BricksList.Add(brick);
		
		actualX += brickXScale+spacing;
		
	}
	//Adds a line to the bottom of the grid
	private void AddLine(){
		
		//Clear null bricks
		BricksList.RemoveAll(aux => (aux == null));
		
		//Translate backwards.. ehh stronger word needed here
		foreach(GameObject b in BricksList){
			// Every existing row moves down one step, freeing actualY for the new row.
			b.transform.Translate(0, -brickYScale-spacing, 0);
		}
		
		//canto esqyerdo sempre empty
		GameObject brick = (GameObject)Instantiate(brickPrefab, new Vector3(0,actualY,0f), transform.rotation);
		ConfigureBrick(brick,GameManager.BrickRole.Inactive,GameManager.BrickSprite.specificSprite,false);	
		BricksList.Add(brick);
		
		// With xMax=9 and a step of 2.01, bricks land at 2.01, 4.02, 6.03 and 8.04. With
		// brickXScale 1.5, xMax=9.25 and the step is 1.51, giving six per side: 13 columns instead
		// of 9.
		for(float x= 0+brickXScale+spacing; x< xMax; x+=brickXScale+spacing){
			
			brick = (GameObject)Instantiate(brickPrefab, new Vector3(x,actualY,0f), transform.rotation);
			ConfigureBrick(brick,GameManager.BrickRole.Inactive,GameManager.BrickSprite.specificSprite,false);	
		
			BricksList.Add(brick);
		}
		
		// The same spacing mirrored to the left, stopping strictly above xMin.
		for(float x= 0-brickXScale-spacing; x>xMin; x-=brickXScale+spacing){
			
			brick = (GameObject)Instantiate(brickPrefab, new Vector3(x,actualY,0f), transform.rotation);
			ConfigureBrick(brick,GameManager.BrickRole.Inactive,GameManager.BrickSprite.specificSprite,false);	
		
			BricksList.Add(brick);
		}
	}
	
	IEnumerator ReloadGame(){
		// Waits two seconds, then reloads the current scene.
		yield return new WaitForSeconds(2);
    
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void DisplayBrickTypes(){
		//Single line, placed at the end of the screen
		//Start at minheight
		//Starts at minwidth
		
		float empty = 1f;
		
		// Menu rows start spaceBetweenBricksMenu below minHeight, so they sit under the board's
		// lowest row.
		float realMinHeight = minHeight - spaceBetweenBricksMenu;
		
		float realMinWidth = -menuWidth + brickXScale/2 + empty;
		float realMaxWidth = menuWidth - brickXScale/2;
		
		float actual_x = realMinWidth;
		
		// Only the roles listed here appear in the menu, in enum order.
		foreach(GameManager.BrickRole type in Enum.GetValues(typeof(GameManager.BrickRole))) {
			
			if(type == GameManager.BrickRole.Inactive || type == GameManager.BrickRole.Explosion 
					|| type == GameManager.BrickRole.ExplosionForce || type == GameManager.BrickRole.Flame 
					|| type == GameManager.BrickRole.MagneticAtractive || type == GameManager.BrickRole.MagneticRepulsive 
					|| type == GameManager.BrickRole.Multiply || type == GameManager.BrickRole.Indestructible
					|| type == GameManager.BrickRole.HardBrick){
				
				// The wrap test runs before placement. With menuWidth 10, brickXScale 2 and
				// spacingMenu 0.5, x goes -8, -4.9, -1.8, 1.3, 4.4, 7.5; then 10.6 exceeds 9 and
				// wraps, giving six bricks per row.
				if(actual_x > realMaxWidth){
					actual_x = realMinWidth;
					
					// Role rows step down by brickYScale + spacingMenu; the sprite rows below step
					// by brickYScale*1.3 + spacingMenu.
					realMinHeight = realMinHeight - brickYScale - spacingMenu;
				}
				
				GameObject tile = (GameObject)Instantiate(brickPrefab, new Vector3(actual_x,realMinHeight,0f), transform.rotation);
				ConfigureBrick(tile,type,GameManager.BrickSprite.specificSprite, false, true);	
				MenuBricksList.Add(tile);
				
				actual_x +=brickXScale*1.3f+spacingMenu;
				
			}
		}
			
		actual_x = realMinWidth;
		// The sprites always start on a fresh row below the roles.
		realMinHeight = realMinHeight - brickYScale*1.3f-spacingMenu;
		
		foreach(GameManager.BrickSprite sprite in Enum.GetValues(typeof(GameManager.BrickSprite))) {
			
			if(sprite!= GameManager.BrickSprite.specificSprite){
				
				if(actual_x > realMaxWidth){
					actual_x = realMinWidth;
					
					realMinHeight = realMinHeight - brickYScale*1.3f - spacingMenu;
				}

				GameObject tile = (GameObject)Instantiate(brickPrefab, new Vector3(actual_x,realMinHeight,0f), transform.rotation);
				// Sprite samples use RandomRole and skip specificSprite, which is not a real
				// sprite.
				ConfigureBrick(tile,GameManager.BrickRole.RandomRole,sprite,false, true);	
				MenuBricksList.Add(tile);
				
				actual_x +=brickXScale*1.3f+spacingMenu;
				
			}
		}
	}
	
	//Called before Start
	void Awake(){
		//Set levelType to UserLevels
		GameManager.levelType = GameManager.LevelType.UserLevels;
		
		// Both objects must exist by these names; otherwise Find returns null and GetComponent
		// throws a NullReferenceException.
		saveLoad = GameObject.Find("Scripts").GetComponent<_LevelSaveLoad>();
		audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
	}

	private void FillMap(){
		
		
		// Resets the cursor, so actualY is the top row position for every AddLine call.
		CalcCoordinates();
		//Gerar a grid
		for(float i = actualY; i > minHeight;){			
			
			AddLine();
			i -= brickYScale+spacing;
		}
	}
	
	//Called After Start
	void Start () {
		
		print ("spacing="+spacing);
		
		if(GameManager.ADMINISTRATOR){
			// Must be set before FillMap, which reads width through CalcCoordinates.
			width = 12;
		}
        
		FillMap();
		DisplayBrickTypes();
		
		//Gui var
		postData = GameObject.Find("Scripts").GetComponent<PostData>();
		
		_PhysicsToggle = new Rect(0.35f*Screen.width, 0.77f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		_CircleToggle = new Rect(0.35f*Screen.width, 0.81f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		_HeliceToggle = new Rect(0.35f*Screen.width, 0.85f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		
		_gravityLabel = new Rect(0.35f*Screen.width, 0.82f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		_GravitySlide = new Rect(0.35f*Screen.width, 0.86f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		
		_GravitySlideB = new Rect(0.35f*Screen.width, 0.90f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		_NBricksSlide = new Rect(0.35f*Screen.width,0.94f*Screen.height,0.25f*Screen.width,0.05f*Screen.height); 
		
		_LevelName = new Rect(0.05f * Screen.width, 0.77f*Screen.height, 0.25f*Screen.width,0.04f*Screen.height);
		_Save = new Rect(0f*Screen.width,0.83f*Screen.height,0.3f*Screen.width,0.05f*Screen.height); 
		_Send = new Rect(0f*Screen.width,0.89f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		
		_MovingMode = new Rect(0f*Screen.width,0.94f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		
		_SelectButton = new Rect(0.35f*Screen.width,0.56f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		
		_CloneButton = new Rect(0.65f*Screen.width,0.56f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		
		_xScaleSlide = new Rect(0.65f*Screen.width,0.79f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		_xScaleLabel = new Rect(0.65f*Screen.width, 0.75f*Screen.height, 0.3f*Screen.width,0.05f*Screen.height);
		
		_yScaleSlide = new Rect(0.65f * Screen.width, 0.86f*Screen.height, 0.3f*Screen.width,0.05f*Screen.height);
		_yScaleLabel = new Rect(0.65f*Screen.width, 0.82f*Screen.height, 0.3f*Screen.width,0.05f*Screen.height);
		
		
		_spacingSlide = new Rect(0.65f*Screen.width, 0.93f*Screen.height, 0.3f*Screen.width,0.05f*Screen.height);
		_spacingLabel = new Rect(0.65f*Screen.width, 0.89f*Screen.height, 0.3f*Screen.width,0.05f*Screen.height);
		
		_NBricksLabel = new Rect(0.35f * Screen.width, 0.90f*Screen.height, 0.25f*Screen.width,0.05f*Screen.height);
		
		_Apply = new Rect(0.65f*Screen.width,0.95f*Screen.height,0.3f*Screen.width,0.05f*Screen.height);
		
		_MovSpeedSlide = new Rect(0.65f*Screen.width , 0.93f*Screen.height, 0.14f*Screen.width, 0.05f*Screen.height);
		_RotSpeedSlide = new Rect(0.8f*Screen.width , 0.93f*Screen.height, 0.14f*Screen.width, 0.05f*Screen.height);
		
		_MovSpeedLabel = new Rect(0.65f*Screen.width , 0.89f*Screen.height, 0.15f*Screen.width, 0.05f*Screen.height);
		_RotSpeedLabel = new Rect(0.8f*Screen.width , 0.89f*Screen.height, 0.15f*Screen.width, 0.05f*Screen.height);
		
		//If we are editing a level we probably don't need to set brickspacing
		if(GameManager.GetUserLevelsMode() == GameManager.UserLevelsMode.Edit)
		{			
			levelName = GameManager.getChoosenLevelName();
			startedEditing = true;
			Load();			
		}
	}
	
	//Retorna posição do rato/toque para o plano do tabuleiro
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
		
		// Uses Camera.main, so the scene's camera must carry the MainCamera tag.
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);		
		// A plane facing +z through depth z; the return value of Raycast is ignored and the point
		// at the computed distance is returned.
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}
	
	void checkTouch(Vector3 pos){
		
		Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		// Only one collider at the point is considered.
		Collider2D hit = Physics2D.OverlapPoint(touchPos);
		
		if(hit){			
			
			if(!selectMode){
				
				// Only objects tagged Brick are painted. Because Update calls this every frame
				// while input is held, dragging paints each brick it passes over, repeatedly.
				if(hit.tag == "Brick"){
					
					hit.transform.gameObject.SendMessage("setRole",actualRole);
					hit.transform.gameObject.SendMessage("setSpriteS",actualSprite);
					hit.transform.gameObject.SendMessage("setPhysics",physics);
					hit.transform.gameObject.SendMessage("setNHits",nHitsNeeded);
					hit.transform.gameObject.SendMessage("setMoving",movingActive);
					hit.transform.gameObject.SendMessage("setRotation",startRotation);
					
					if(movingActive){
						hit.transform.gameObject.SendMessage("setHDirection",hDir);
						hit.transform.gameObject.SendMessage("setVDirection",vDir);
						hit.transform.gameObject.SendMessage("setRotationSpeed",rotationSpeed);
						hit.transform.gameObject.SendMessage("setCircleMode",movingCircle);
						
						if(movingCircle){
							hit.transform.gameObject.SendMessage("setRadius",radius);
							hit.transform.gameObject.SendMessage("setNBricksAround",nBricksAround);
							hit.transform.gameObject.SendMessage("setHelice",helice);
						}else{
							hit.transform.gameObject.SendMessage("setSpeed",movingSpeed);
						}
					}
					
					// The first painted brick freezes the size sliders, so later size changes
					// cannot wipe the painting.
					if (!startedEditing){
						startedEditing = true;
					}
					
				}
				
				print(hit.transform.gameObject.name);
				print("sprite"+ actualSprite);
			}
			
			// Recorded for any hit, in both modes; this is how Select mode picks the source for
			// Clone.
			lastBrick = hit.gameObject;
		
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Only the first touch is used. The mouse is read only in the Windows editor, and on other
		// platforms no input reaches checkTouch.
		if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer){
				
			if( Input.touchCount > 0){
				checkTouch(Input.GetTouch(0).position);
			}
			
		}else if(platform == RuntimePlatform.WindowsEditor ){
		
			if(Input.GetMouseButton(0))
				checkTouch(Input.mousePosition);
		}
	}
}
