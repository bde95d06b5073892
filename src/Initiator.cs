using UnityEngine;

//Class used for managing user input - Used for launching the balls on the start of the level
//Sends inputs to the player (ball) that is on the start of the level and sends to ballsContainer a copy of it.
public class Initiator : MonoBehaviour {
   
    public GameObject ball; //Ball object
    public GameObject testball; //Ball test
    public Transform playerTransform; //PlayerBall transform

    //Ball
    public bool testBall = false;
    public Vector3 startBallPosition = new Vector3(0,-3,0);
    public Vector3 testBallPosition = new Vector3(9,-3,0);

    //respectives clones
    private GameObject startBall;
    private GameObject startTBall;                       
    private BallsContainer ballsContainer;
    private PauseMenu pauseMenu;

    //Arrow
    public GameObject arrow; //arrow object
    private GameObject currentArrow; //clone

    //Layers
    public string fireBallsLayer = "FireBalls";
    public string bricksLayer = "Bricks";

    //Active?
    private bool active_Initiator = true;

    //Started properly?
    bool started = false;

    //First launch has begun
    bool firstLaunch = true;

    //Device platform
    RuntimePlatform platform = Application.platform;
   

    //Returns active_initiator (used when pausing the game)
    public bool getActiveInitiator(){
        return active_Initiator;
    }

    /// <summary>
    /// The containers must be found before Init, because Init adds the new ball to ballsContainer.
    /// </summary>
    void Start () {
        ballsContainer = GameObject.Find("Scripts").GetComponent<BallsContainer>();
        pauseMenu = GameObject.Find("Scripts").GetComponent<PauseMenu>();
		Init ();
        GameManager.ResetLives();

        // Fireballs pass through bricks instead of bouncing off them.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(fireBallsLayer), LayerMask.NameToLayer(bricksLayer), true);

        // Tutorials only appear outside endless mode, in world "00T", for levels "01" to "06".
        if (!GameManager.endless && GameManager.getChoosenWorldOrder().CompareTo("00T") == 0){
            if (GameManager.getChoosenLevelName().CompareTo("01") == 0){
                GameManager.ShowTutorial(1);
            } else if (GameManager.getChoosenLevelName().CompareTo("02") == 0){
                GameManager.ShowTutorial(2);
            } else if (GameManager.getChoosenLevelName().CompareTo("03") == 0){
                GameManager.ShowTutorial(3);
            } else if (GameManager.getChoosenLevelName().CompareTo("04") == 0){
                GameManager.ShowTutorial(4);
            } else if (GameManager.getChoosenLevelName().CompareTo("05") == 0){
                GameManager.ShowTutorial(5);
            } else if (GameManager.getChoosenLevelName().CompareTo("06") == 0){
                GameManager.ShowTutorial(6);
            }
        }
	}


	// Useful to restart the initiator (put ball and arrow again)
	public void Init () {
        // Each call makes a new ball and arrow, so a restart gets fresh clones.
        startBall = (GameObject)Instantiate(ball, startBallPosition, transform.rotation);
		ballsContainer.AddBallA (startBall);
        currentArrow = (GameObject)Instantiate(arrow);
        // worldPositionStays false keeps the prefab's local offset, so the arrow sits relative to
        // the ball.
        currentArrow.transform.SetParent(startBall.transform, false);

        if (testBall)
        {
            startTBall = (GameObject)Instantiate(testball, testBallPosition, transform.rotation);
            ballsContainer.AddBallA(startTBall);
        }
            
        currentArrow.SetActive(true);
        active_Initiator = true;
        started = false;
        // Init also marks the game as playing again, so a restart resumes play.
        GameManager._playing = true;
	}

    //Animation for the arrow
    private int direction = 1;//clockwise
    private float speed = 2.5f;
    /// <summary>
    /// The arrow swings between 40 and 140 degrees around z.
    /// </summary>
    Quaternion qStart = Quaternion.AngleAxis(40f, Vector3.forward);
    Quaternion qEnd = Quaternion.AngleAxis(140f, Vector3.forward);

    void Update () {
        if (active_Initiator){
            // The sine is mapped to 0..1 for Lerp. At speed 2.5 a full swing there and back takes
            // 2π / 2.5, about 2.5 s.
            currentArrow.transform.rotation = Quaternion.Lerp(qStart, qEnd, (Mathf.Sin (Time.time * speed) + 1) / 2);
            // The angle is read after this frame's rotation, so the launch uses the angle shown on
            // screen (40..140).
            float angle = currentArrow.transform.eulerAngles.z;

            //Move Start ball to player
            if (startBall)
                startBall.transform.position = new Vector3(playerTransform.position.x, startBallPosition.y, startBallPosition.z);
            
            //Device is Android or iOS
            if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer){
                if (!pauseMenu.isPaused)
                {
                    foreach (Touch touch in Input.touches) {
                        //if has not yet started the launch
                        if (touch.phase == TouchPhase.Began){
                            // In endless mode a launch needs a touch that began while the arrow
                            // was active. In other modes any touch that ends launches.
                            started = true;
                        } else if ((touch.phase == TouchPhase.Ended)){
                            //if execuded a full ball launch (arrow for aiming)
                            if (started || !GameManager.endless)
                            {
                                Time.timeScale = 1f;
                                startBall.SendMessage("Move", angle);
                                active_Initiator = false;
                                started = false;
                                currentArrow.SetActive(false);
                                if (firstLaunch)
                                {
                                    // Only the first launch records the start time. In endless
                                    // mode it also starts brick generation, once.
                                    GameManager.setInitTime();
                                    firstLaunch = false;
                                    if (GameManager.endless)
                                    {
                                        BricksContainer bc = GameObject.Find("Scripts").GetComponent<BricksContainer>();
                                        bc.InitEndLess();
                                    }
                                }
                            }
                        }
                    }
                }
            
            //Running in the Windows editor
            } else if (platform == RuntimePlatform.WindowsEditor){
                
                //any key pressed
                if (Input.anyKey){
                    Time.timeScale = 1f;
                    startBall.SendMessage("Move", angle);
                    active_Initiator = false;
                    currentArrow.SetActive(false);
                    if (firstLaunch)
                    {
                        GameManager.setInitTime();
                        firstLaunch = false;
                        if (GameManager.endless)
                        {
                            BricksContainer bc = GameObject.Find("Scripts").GetComponent<BricksContainer>();
                            bc.InitEndLess();
                        }
                    }
                }
            }
        }
    }

}
