using UnityEngine;

//Class that detects device inputs of the game (not ball launch)
public class GeralInputs : MonoBehaviour {

    public string returnLevel = "MainMenu"; //level to load when pressing Back.

    //Ball curve
    public BallsContainer ballsContainer = null;

    //Used for testing the game in a PC
    public bool testButtons = true;

    //Audio settings
    private AudioManager audioManager = null;

    //Shake detection
    public float avrgTime = 0.3f;
    public float peakLevel = 0.8f; //if low: more sensitive to weak accelerations
    public float endCountTime = 0.4f; //time to count peaks (dont use very high values)
    public int shakeDir = 0; //positive if right
    public int shakeCount = 0; //number of half shakes
    private int countPos = 0; //count peaks to the right (posz)
    private int countNeg = 0; //count peaks to the left (negz)
    private int lastPeak = 0;
    private int firstPeak = 0;
    private bool counting = false;
    private float timer = 0f;
    private Vector3 avrgAcc = Vector3.zero;

    private void Start () {
        // Both objects must exist in the scene under these exact names, or Start throws and the
        // fields below stay null.
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        ballsContainer = GameObject.Find("Scripts").GetComponent<BallsContainer>();
        // Seeding the average with the current reading keeps the first frames from treating
        // gravity itself as a peak.
        avrgAcc = Input.acceleration;
    }
 
    //Detect shake - Returns true if shake detected (cycle done)
    private bool ShakeDetector()
    {
        Vector3 accNow = Input.acceleration;
        // Slow running average: at 60 fps the factor is 0.3 * 0.016, about 0.005 per frame.
        // Subtracting it leaves only quick changes in acceleration.
        avrgAcc = Vector3.Lerp(avrgAcc, accNow, avrgTime * Time.deltaTime);
        accNow = accNow - avrgAcc;
        
        int peakNow = 0;
        if (accNow.y > peakLevel) peakNow = 1;
        if (accNow.y < -peakLevel) peakNow = -1;

        // Only changes of state count, so a peak held over several frames is counted once.
        if (peakNow == lastPeak) return false;
        lastPeak = peakNow;
        
        if (peakNow != 0)
        {
            timer = 0;
            if (peakNow > 0) countPos++; else countNeg++;
            if (!counting) 
            {
                counting = true;
                firstPeak = peakNow;
            }
        }

        if ((peakNow == 0) && (counting))
        {
            timer += Time.deltaTime;
            if (timer > endCountTime)
            {
                counting = false;
                shakeDir = firstPeak;
                // The larger side wins, e.g. 3 right peaks and 2 left give shakeCount 3.
                if (countPos > countNeg) shakeCount = countPos; else shakeCount = countNeg;
                countPos = 0;
                countNeg = 0;
                return true;
            }
        }
        return false;
    }

    private void Update () {
        // with test buttons enabled, the keys (S and escape) can emulate mobile device inputs
        
        /* Code below used for testing*/
        if (testButtons)
        {
            // Unity reports the Android Back button as Escape. "quit" exits the app; any other
            // value goes back through GameManager.Retrocede.
            if (Input.GetKeyDown(KeyCode.Escape)) {
                audioManager.PlayButtonSound();

                if (returnLevel.Equals("quit")){
                    GameManager.QuitApp();
                } else {
                    GameManager.Retrocede();
                }
            }
        }   

        // S works even when testButtons is off.
        if (Input.GetKeyDown(KeyCode.S)) {
            ballsContainer.Tilt ();
        }

        if (ShakeDetector())
        {
        }

        // Counting becomes true on the frame a peak starts a count. Clearing it here makes the
        // next peak start a new count and tilt again.
        if (counting)
        {
            // tilt device forward
            ballsContainer.Tilt();
            counting = false;
        }
    }
}
