/*
 * Builds a scrollable list of level packs from text assets and handles tap and drag input over it.
 * Awake loads every TextAsset under levelsPath, and Populate turns them into pack entries keyed by
 * order and records the first and last entries. Update either forwards taps to an entry as
 * StartClick and EndClick messages or drags all entries vertically. After a release, an inertia
 * phase kept in stoping and dif carries the motion on.
 */
using UnityEngine;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    
public class PacksMenu : MonoBehaviour {

    public GameObject packEntry;
    public string levelsPath = "Levels";

    public float halfWidthWorldSpace = 7.0f;
    public float halfHeightWorldSpace = 10.0f;
    public float heightLimit = 0.9f;
    public float heightByEntry = 3.0f;
    public float dragSpeed = 70;

    private List<TextAsset> files = new List<TextAsset>();
    private string pathToLevel;
    private FileInfo[] levelsInfo;

    private float xStart = 10;
    private float xSpacing = Screen.width/3;
    private float xButtonLength = Screen.width/4;
    private float yStart = Screen.width/4;
    private float ySpacing = Screen.width/3;
    private float yButtonLength = Screen.width/5;

    /// <summary>
    /// Maps the order prefix of a file name to its pack name. A later file with the same prefix
    /// replaces the earlier one.
    /// </summary>
    Dictionary<string, string> foundPackages = new Dictionary<string, string>();

	List<GameObject> EntriesList = new List<GameObject>();

	private GameObject topEntry;
	private GameObject bottomEntry;

    /// <summary>
    /// Holds the last per-frame finger movement in screen pixels, and is reused as the decaying
    /// speed while stoping is true.
    /// </summary>
    private Vector3 dif;
    private bool stoping = false;
    private bool fingerMoved=false;
    private bool fingerStarted=false;
    private GameObject clicked=null;

    private RuntimePlatform platform = Application.platform;
    private Vector3 initialFingerPosition;
    private Vector3 lastFingerPosition;

    void Populate()
    {
        float startX = 0;
        float startY = halfHeightWorldSpace;
        // With the defaults the x step is 7 and the y step is 20 / 4 = 5. i stays 0, so every
        // entry sits at x = 0.
        float levelEntryXSpacing = 2*halfWidthWorldSpace/2;
        float levelEntryYSpacing = 2*halfHeightWorldSpace/4;
        int i = 0, j = 0, count = 0;
		foreach (TextAsset fi in files)
		{
            if (fi.name.Contains("meta")) continue;

            // Names have the form order_pack, so 01_Space gives order 01 and pack Space.
            string[] entryData = fi.name.Split('_');
            string order = entryData[0];
            string packName = entryData[1];
            if (packName.CompareTo(GameManager.userSubmittedPack) == 0) continue;

            foundPackages[order] = packName;
		}

        // j starts at 1, so the first entry sits one step below the top: at y = 10 - 5 = 5, then
        // 0, then -5.
        j++;
        // Entries follow the dictionary's enumeration order, which is not a sort by order key.
        foreach (KeyValuePair<string, string> entry in foundPackages)
        {
            string key = entry.Key;
            string value = entry.Value;

            GameObject levelObject = (GameObject)Instantiate(packEntry,new Vector3((startX + i*levelEntryXSpacing), (startY - j*(levelEntryYSpacing)), 0), this.transform.rotation);
            EntriesList.Add(levelObject);
            levelObject.SendMessage("setPack", value);
            levelObject.SendMessage("setPackOrder", key);

            int lvlNum = PlayerPrefs.GetInt(key,0);
            // An entry is unlocked when PlayerPrefs holds 1 under its order key, or when its order
            // is 01 or 00T.
            if(lvlNum==1 || key.CompareTo("01")==0 || key.CompareTo("00T")==0)
            {
                levelObject.SendMessage("setLock",false);
            }

            j++;
            count++;
        }

        // The scroll limits check only these two ends, because every entry moves by the same
        // amount.
        topEntry = EntriesList[0];
        bottomEntry = EntriesList[EntriesList.Count-1];

	}

    // Use this for initialization

    void Awake()
    {
		foreach(TextAsset file in Resources.LoadAll(levelsPath))
		{
			files.Add(file);
		}
    }

	
	void Start () {
        Populate();	
    }


    /// <summary>
    /// Intersects the camera ray through the screen point with the plane at depth z and returns
    /// that world point.
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
              Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    Collider2D checkTouch(Vector3 pos)
    {
        Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z );
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        return Physics2D.OverlapPoint(touchPos);
    }
	
	// Update is called once per frame
	void Update () {

        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (Touch touch in Input.touches)
            {

                if (touch.phase == TouchPhase.Began)
                {
                    Debug.Log("BEGAN");
                    fingerStarted = true;
                    fingerMoved = false;
                    initialFingerPosition = touch.position;
                    lastFingerPosition = touch.position;
                    Collider2D hit = checkTouch(lastFingerPosition);
                    if (hit)
                    {
                        Debug.Log("HITTAG=" + hit.name);
                        hit.gameObject.SendMessage("StartClick");
                        clicked = hit.gameObject;
                    }

                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    Vector3 tpos = touch.position;
                    // A move of 5 pixels or more from the starting point turns a tap into a drag
                    // and cancels the pressed entry with EndClick(false).
                    if (!fingerMoved && Vector3.Distance(tpos, initialFingerPosition) >= 5)
                    {
                        if (clicked)
                        {
                            clicked.SendMessage("EndClick", false);
                        }
                        fingerMoved = true;
                    }
                    dif = tpos - lastFingerPosition;
                    // Scrolling is allowed in three cases: the list overflows both limits (±9 with
                    // the defaults), the top is below its limit and the finger moves up, or the
                    // bottom is above its limit and the finger moves down.
                    if ((topEntry.transform.position.y >= halfHeightWorldSpace * heightLimit && bottomEntry.transform.position.y <= -halfHeightWorldSpace * heightLimit) ||
                        (topEntry.transform.position.y <= halfHeightWorldSpace * heightLimit && dif.y > 0) ||
                        (bottomEntry.transform.position.y >= -halfHeightWorldSpace * heightLimit && dif.y < 0))
                    {
                        foreach (GameObject go in EntriesList)
                        {
                            go.transform.Translate(0, dif.y * dragSpeed * Time.deltaTime, 0);
                        }
                    }

                    lastFingerPosition = tpos;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // A release without dragging clicks whatever lies under the finger at release,
                    // which may not be the entry that got StartClick.
                    if (!fingerMoved && fingerStarted)
                    {

                        Collider2D hit = checkTouch(touch.position);
                        if (hit)
                        {
                            clicked = hit.gameObject;
                            clicked.SendMessage("EndClick", true);
                        }
                    }
                    else
                    {

                        // Inertia starts only if the list still spans both limits after the drag.
                        if (topEntry.transform.position.y >= halfHeightWorldSpace * heightLimit)
                        {
                            if (bottomEntry.transform.position.y <= -halfHeightWorldSpace * heightLimit)
                            {
                                stoping = true;
                            }
                        }
                    }
                    clicked = null;
                }
            }
        }
        else if (platform == RuntimePlatform.WindowsEditor && Input.GetMouseButtonDown(0))
        {
            // In the Windows editor a mouse press clicks at once, and there is no dragging.
            Vector3 mousePos = Input.mousePosition;
            Collider2D hit = checkTouch(mousePos);
            if (hit)
            {
                Debug.Log(hit.name);
                clicked = hit.gameObject;
                clicked.SendMessage("EndClick", true);
            }
        }

        if (stoping)
        {
            if (topEntry.transform.position.y >= halfHeightWorldSpace * heightLimit)
            {
                if (bottomEntry.transform.position.y <= -halfHeightWorldSpace * heightLimit)
                {
                    // The speed shrinks by 5% each frame. Starting from dif.y = 10, it drops below
                    // 0.01 after about 135 frames.
                    dif *= 0.95f;
                    foreach (GameObject go in EntriesList)
                    {
                        go.transform.Translate(0, dif.y * Time.deltaTime * dragSpeed, 0);
                    }
                }
                else
                {
                    // Reaching either limit removes the remaining speed, so the list stops there.
                    dif *= 0;
                }
            }
            else
            {
                dif *= 0;
            }
            if(Mathf.Abs(dif.y)<0.01f)
            {
                stoping=false;
            }
        }
        
	}
}
