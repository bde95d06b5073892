/*
 * Builds a scrollable grid of level buttons and turns touch and mouse input into clicks and
 * scrolling for it. Awake gathers the level sources: files in the persistent data folder for user
 * levels, and text assets from Resources for every other level type. Start calls Populate, which
 * creates the control buttons and one entry per level in three columns, then records the first and
 * last entries as scroll bounds. Update sends StartClick and EndClick messages to the collider
 * under the finger, drags every entry vertically, and after a release lets the list coast with
 * decaying speed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LevelsMenu : MonoBehaviour {

	public GameObject levelEntry;
	public GameObject customButton;
	/// <summary>
	/// Half extents of the visible area in world units. Populate derives the cell size from them,
	/// and Update uses halfHeightWorldSpace times heightLimit as the top and bottom scroll bounds
	/// (14 with the defaults).
	/// </summary>
	public float halfWidthWorldSpace = 7.0f;
	public float halfHeightWorldSpace = 14.0f;
	public float heightLimit = 1.0f;

	string pathToLevel;
	/// <summary>
	/// Filled in Awake: levelsInfo for user levels, files for every other level type; Populate
	/// reads only the one that matches GameManager.levelType.
	/// </summary>
	FileInfo[] levelsInfo;
	List<TextAsset> files = new List<TextAsset>();
	
	RuntimePlatform platform = Application.platform;

	/// <summary>
	/// Every created button and entry, in creation order; scrolling moves all of them together, and
	/// the first and last become topEntry and bottomEntry.
	/// </summary>
	List<GameObject> EntriesList = new List<GameObject>();

	GameObject topEntry;
	GameObject bottomEntry;

	GameObject easyButton;
	GameObject mediumButton;
	GameObject hardButton;
	GameObject editButton;
	GameObject deleteButton;
	
	public float dragSpeed = 0.5f;
	/// <summary>
	/// Vertical finger delta of the last drag frame, reused by the coasting step in Update while
	/// stoping is set.
	/// </summary>
	Vector3 dif;
	bool stoping = false;

	bool fingerMoved = false;
	bool fingerStarted = false;
	/// <summary>
	/// Object that received StartClick for the current touch, so a drag can cancel it with
	/// EndClick(false).
	/// </summary>
	GameObject clicked;

	/// <summary>
	/// Both are taken on the z = 0 plane; the drag threshold and the per-frame delta are measured
	/// between them.
	/// </summary>
	Vector3 initialFingerPosition;
	Vector3 lastFingerPosition;

	/// <summary>
	/// Resets the sprites of the two buttons other than diff; the button for diff itself is not
	/// touched here.
	/// </summary>
	void SetDifficulty(GameManager.Difficulty diff) {
		if(diff == GameManager.Difficulty.Easy) {
			this.mediumButton.SendMessage("setSpriteNormal");
			this.hardButton.SendMessage("setSpriteNormal");
		}
		else if(diff == GameManager.Difficulty.Medium) {
			this.easyButton.SendMessage("setSpriteNormal");
			this.hardButton.SendMessage("setSpriteNormal");
		}
		else if(diff == GameManager.Difficulty.Hard) {
			this.easyButton.SendMessage("setSpriteNormal");
			this.mediumButton.SendMessage("setSpriteNormal");
		}
	}

	/// <summary>
	/// Same idea for the edit and delete buttons; any other mode, such as Play, changes nothing.
	/// </summary>
	void SetUserLevelsMode(GameManager.UserLevelsMode mode) {
		if(mode == GameManager.UserLevelsMode.Edit) {
			this.deleteButton.SendMessage("setSpriteNormal");
		}
		else if(mode == GameManager.UserLevelsMode.Delete) {
			this.editButton.SendMessage("setSpriteNormal");
		}
	}
	
	/// <summary>
	/// Lays out cells of width halfWidthWorldSpace and height halfHeightWorldSpace / 2 from the
	/// top-left corner. With the defaults 7 and 14 a cell is 7 by 7, columns sit at x = -7, 0 and
	/// 7, and row r sits at y = 14 - 7r. Control rows advance by only 0.6 of a row.
	/// </summary>
	void Populate() {

		float tempX = -this.halfWidthWorldSpace;
		float tempY = this.halfHeightWorldSpace;
		float entryWidth = 2.0f * this.halfWidthWorldSpace / 2.0f;
		float entryHeight = 2.0f * this.halfHeightWorldSpace / 4.0f;
		float countWidth = 0.0f;
		float countHeight = 0.0f;
		// count tracks entries in the current level row and wraps at 3; finish carries the
		// previous level's stars for unlocking and starts at 1, so the first level of a pack is
		// open.
		int count = 0, finish = 1;
		bool unlocked = true;

		if(GameManager.levelType == GameManager.LevelType.UserLevels) {

			GameObject newLevelButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			newLevelButton.SendMessage("setType", CustomButton.ButtonType.NewLevel);
			newLevelButton.SendMessage("setText", "New");
			countWidth++;
			GameObject editLevelButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			editLevelButton.SendMessage("setType", CustomButton.ButtonType.EditLevel);
			editLevelButton.SendMessage("setText", "Edit");
			editButton = editLevelButton;
			countWidth++;
			GameObject deleteLevelButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			deleteLevelButton.SendMessage("setType", CustomButton.ButtonType.DeleteLevel);
			deleteLevelButton.SendMessage("setText", "Delete");
			deleteButton = deleteLevelButton;
            // After New/Edit/Delete the grid returns to column 0 and drops 0.6 rows: with the
            // defaults y goes from 14 to 9.8, and level rows start at 1.2 rows (y = 5.6).
            countWidth = 0;
            countHeight += 0.6f;
			
			EntriesList.Add(newLevelButton);
            EntriesList.Add(editLevelButton);
            EntriesList.Add(deleteLevelButton);

			GameObject easyModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			easyModeButton.SendMessage("setType", CustomButton.ButtonType.EasyMode);
			easyModeButton.SendMessage("setText", "Slow");
			countWidth++;
			GameObject mediumModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			mediumModeButton.SendMessage("setType", CustomButton.ButtonType.MediumMode);
			mediumModeButton.SendMessage("setText", "Medium");
			countWidth++;
			GameObject hardModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			hardModeButton.SendMessage("setType", CustomButton.ButtonType.HardMode);
			hardModeButton.SendMessage("setText", "Fast");
			countWidth = 0;
			countHeight += 0.6f;
			easyButton = easyModeButton;
			EntriesList.Add(easyModeButton);
			mediumButton = mediumModeButton;
			EntriesList.Add(mediumModeButton);
			hardButton = hardModeButton;
			EntriesList.Add(hardModeButton);

			// Any file whose name contains "meta" is skipped. Each entry is labelled with the file
			// name minus its extension, e.g. "level3.txt" gives "level3".
			foreach (FileInfo f in levelsInfo) {
				if(!f.Name.Contains("meta")) {
					// Wrap after three entries: the fourth entry starts a new row at column 0, one
					// full row lower.
					if(count >= 3) {
						count = 0;
						countHeight++;
						countWidth = 0;
					}
					string extension = Path.GetExtension(f.Name);
					string name = f.Name.Substring(0, f.Name.Length - extension.Length);
					GameObject newEntry = (GameObject)Instantiate(this.levelEntry, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
					EntriesList.Add(newEntry);
					newEntry.SendMessage("setLevel", name);
					int st = GameManager.getLevelStars(name);
					newEntry.SendMessage("setStars", st);
					newEntry.SendMessage("setLock", false);
					countWidth++;
					count++;
				}
			}

		}
		else {
			GameObject easyModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			easyModeButton.SendMessage("setType", CustomButton.ButtonType.EasyMode);
			easyModeButton.SendMessage("setText", "Slow");
			countWidth++;
			GameObject mediumModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			mediumModeButton.SendMessage("setType", CustomButton.ButtonType.MediumMode);
			mediumModeButton.SendMessage("setText", "Medium");
			countWidth++;
			GameObject hardModeButton = (GameObject)Instantiate(this.customButton, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
			hardModeButton.SendMessage("setType", CustomButton.ButtonType.HardMode);
			hardModeButton.SendMessage("setText", "Fast");
			countWidth = 0;
			countHeight += 0.6f;
			easyButton = easyModeButton;
			EntriesList.Add(easyModeButton);
			mediumButton = mediumModeButton;
			EntriesList.Add(mediumModeButton);
			hardButton = hardModeButton;
			EntriesList.Add(hardModeButton);
			
			foreach (TextAsset t in files) {
				if(!t.name.Contains("meta")) {
					// Asset names need at least three underscore-separated parts: part 1 is
					// compared with GameManager.choosenPack and part 2 becomes the level label; a
					// name with fewer parts throws IndexOutOfRangeException.
					string[] info = t.name.Split('_');
					string iap = info[0];
					string name = info[1];
					string number = info[2];
					
					if(name.CompareTo(GameManager.choosenPack) == 0) {
						if(count >= 3) {
							count = 0;
							countHeight++;
							countWidth = 0;
						}	
						
						// If number has no dot, the extension is empty and realName is number
						// unchanged.
						string extension = Path.GetExtension(number);
						string realName = number.Substring(0, number.Length - extension.Length);
						GameObject newEntry = (GameObject)Instantiate(this.levelEntry, new Vector3(tempX + countWidth * entryWidth, tempY - countHeight * entryHeight, 0.0f), transform.rotation);
						EntriesList.Add(newEntry);
						newEntry.SendMessage("setLevel", realName);
						int st = GameManager.getLevelStars(realName);
						newEntry.SendMessage("setStars", st);
						// Submitted levels and administrator builds open everything; otherwise a
						// level opens only if the previous level of this pack earned stars. With
						// stars 3, 0, 2 the first is open (finish starts at 1), the second opens
						// because the first has 3, and the third is locked because the second has
						// 0.
						if(GameManager.levelType == GameManager.LevelType.UserSubmitedLevels) {
							newEntry.SendMessage("setLock", false);
						}
						else {
							if(GameManager.ADMINISTRATOR)
								newEntry.SendMessage("setLock", false);
							else if(finish > 0)
								newEntry.SendMessage("setLock", false);
							else
								newEntry.SendMessage("setLock", true);
						}
						// Only levels in the chosen pack update finish, so the unlock chain
						// follows asset order within the pack.
						finish = st;
						countWidth++;
						count++;
					}
				}
			}
		}

		// EntriesList always holds at least the three difficulty buttons, so index 0 exists; these
		// two entries bound scrolling in Update.
		this.topEntry = EntriesList[0];
		this.bottomEntry = EntriesList[EntriesList.Count - 1];
		
	}

	/// <summary>
	/// Awake runs before Start, so the level sources are ready when Populate runs.
	/// </summary>
	void Awake() {

		if(GameManager.levelType == GameManager.LevelType.UserLevels) {
			string directoryPath = Application.persistentDataPath;

			DirectoryInfo di = new DirectoryInfo(directoryPath);

			this.levelsInfo = di.GetFiles("*.*");
		}
		else {
			// The typed foreach casts each loaded object to TextAsset; any other asset type under
			// levelsPath throws InvalidCastException.
			UnityEngine.Object[] filesArray = Resources.LoadAll(GameManager.levelsPath);

			foreach( TextAsset o in filesArray ) {
				this.files.Add(o);
			}
		}
	}

	void Start() {

		this.Populate();

		// Each visit to this menu resets the user-levels mode to Play.
		GameManager.SetUserLevelsMode(GameManager.UserLevelsMode.Play);

		if(GameManager.GetDifficulty() == GameManager.Difficulty.Easy)
			this.easyButton.SendMessage("ChoosedDifficult");	
		else if(GameManager.GetDifficulty() == GameManager.Difficulty.Medium)
			this.mediumButton.SendMessage("ChoosedDifficult", true);
		if(GameManager.GetDifficulty() == GameManager.Difficulty.Hard)
			this.hardButton.SendMessage("ChoosedDifficult", true);	
	}

	/// <summary>
	/// Intersects the camera ray through a screen point with the plane at the given z and returns
	/// the hit point. Update passes z = 0 for drags, and checkTouch passes this object's z for hit
	/// tests.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) {
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
		xy.Raycast(ray, out distance);
		return ray.GetPoint(distance);
	}

	Collider2D checkTouch(Vector3 pos) {
		Vector3 wp = GetWorldPositionOnPlane(pos, this.transform.position.z);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		// OverlapPoint returns a collider at the point, or null when nothing is there.
		return Physics2D.OverlapPoint( touchPos );
	}
	
	void Update() {
		
		// platform is read once, when the component is created. Only iPhone, Android and the
		// Windows editor get input here; on other platforms Update only runs the coasting step.
		if(this.platform == RuntimePlatform.IPhonePlayer || this.platform == RuntimePlatform.Android) {
			foreach (Touch t in Input.touches) {
                // A new touch resets drag state and presses whatever collider is under the finger.
                if(t.phase == TouchPhase.Began) {
					this.fingerStarted = true;
					this.fingerMoved = false;
					this.initialFingerPosition = GetWorldPositionOnPlane(t.position, 0.0f);
					this.lastFingerPosition = initialFingerPosition;
					Collider2D hit = checkTouch(t.position);
					if ( hit ) {
						clicked = hit.gameObject;
                    	clicked.SendMessage("StartClick");
					}
				}
				else if(t.phase == TouchPhase.Moved) {
					Vector3 wp = GetWorldPositionOnPlane(t.position, 0.0f);
					// Once the finger travels 0.5 world units from its start, the touch becomes a
					// drag and the pressed button is released without firing.
					if(!this.fingerMoved && Vector3.Distance(wp, this.initialFingerPosition) >= 0.5f) {
						if(clicked) {
							clicked.SendMessage("EndClick", false);
						}
						this.fingerMoved = true;
					}
					this.dif = (wp - this.lastFingerPosition);
					// Moves the list when both ends overflow the bounds, when the top entry is at
					// or below the top bound and the finger moves up, or when the bottom entry is
					// at or above the bottom bound and the finger moves down. A 1-unit move at 60
					// fps with dragSpeed 0.5 shifts entries by about 0.008.
					if((this.topEntry.transform.position.y >= this.halfHeightWorldSpace * this.heightLimit && this.bottomEntry.transform.position.y <= -this.halfHeightWorldSpace * this.heightLimit) || (this.topEntry.transform.position.y <= this.halfHeightWorldSpace * this.heightLimit && dif.y > 0) || (this.bottomEntry.transform.position.y >= -this.halfHeightWorldSpace * this.heightLimit && dif.y < 0)) {
						foreach (GameObject e in EntriesList) {
							e.transform.Translate(0, dif.y * this.dragSpeed * Time.deltaTime, 0);
						}
					}
					else {
						
					}
					this.lastFingerPosition = wp;
				}
				else if(t.phase == TouchPhase.Ended) {
	                // A tap without a drag fires EndClick(true) on the collider under the release
	                // point, which may differ from the one that got StartClick.
	                if(!fingerMoved && this.fingerStarted) {
						Collider2D hit = checkTouch(t.position);
						if ( hit ) {
							clicked = hit.gameObject;
							clicked.SendMessage("EndClick", true);
						}
					}
					else if(this.topEntry.transform.position.y >= this.halfHeightWorldSpace * this.heightLimit) {
						if(this.bottomEntry.transform.position.y <= -this.halfHeightWorldSpace * this.heightLimit) {
							this.stoping = true;
						}
						
					}
					clicked = null;
				}
			}
		}
		else if(this.platform == RuntimePlatform.WindowsEditor) {
			// A press fires EndClick(true) once, without StartClick.
			if(Input.GetMouseButtonDown(0)) {
				Collider2D hit = checkTouch(Input.mousePosition);
				if ( hit ) {
					clicked = hit.gameObject;
					clicked.SendMessage("EndClick", true);
				}
			}
			// A negative wheel value moves every entry up by 3 * deltaTime * dragSpeed per frame;
			// a positive value moves them down.
			if(Input.GetAxis ("Mouse ScrollWheel") < 0) {
				foreach(GameObject g in EntriesList) {
					g.transform.Translate(0.0f, 3.0f * Time.deltaTime * dragSpeed, 0.0f);
				}
			}
			else if(Input.GetAxis ("Mouse ScrollWheel") > 0) {
				foreach(GameObject g in EntriesList) {
					g.transform.Translate(0.0f, -3.0f * Time.deltaTime * dragSpeed, 0.0f);
				}
			}
		}
		
		// While both ends still overflow, dif shrinks by 5% each frame and moves the entries;
		// otherwise dif drops to zero. Starting from dif.y = 1, 0.95^n falls under 0.01 after
		// about 90 frames, and then stoping clears.
		if(this.stoping) {
			if(this.topEntry.transform.position.y >= this.halfHeightWorldSpace * this.heightLimit) {
				if(this.bottomEntry.transform.position.y <= -this.halfHeightWorldSpace * this.heightLimit) {
					dif *= 0.95f;
					foreach (GameObject e in EntriesList) {
						e.transform.Translate(0, dif.y * Time.deltaTime * dragSpeed, 0);
					}
				}
				else {
					dif *= 0.0f;
				}
			}
			else {
				dif *= 0.0f;
			}
			if(Mathf.Abs(dif.y) < 0.01f)
				this.stoping = false;
		}
	}
}
