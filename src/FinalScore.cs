using UnityEngine;

public class FinalScore : MonoBehaviour {

	//Local variables
	TextMesh scoreText; //This variable is is used to display the score text

	int actualDisplayedScore = 0;
	int finalScore  = 0;
	int step = 10;

	float waitingTime = 1;

	// Use this for initialization
	void Awake () {

		scoreText = gameObject.GetComponent<TextMesh>();
		
	}

	void setBaseScore(int baseScore)
	{
		scoreText.text = baseScore.ToString();
		actualDisplayedScore = baseScore;
	}
	
	void setFinalScore(int _finalScore)
	{
		finalScore = _finalScore;
		// The count-up takes about 20 steps, e.g. going from 100 to 500 gives a step of 20; a gap
		// smaller than 20 would give 0, so 1 is used instead.
		step = (finalScore - actualDisplayedScore)/20;
		if(step == 0)
		{
			step = 1;
		}
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		
		
		// A final score of 0 is taken to mean it has not been set, so nothing counts up.
		if(finalScore != 0)
		{

			if(waitingTime > 0)
			{
				waitingTime -= Time.deltaTime;
			}
			else
			{
				// The last step snaps to finalScore, so the counter never goes past the target.
				if(finalScore - actualDisplayedScore >= step)
				{

					actualDisplayedScore+=step;

				
					scoreText.text = actualDisplayedScore.ToString();
				}
				else
				{
					actualDisplayedScore = finalScore ;
				
					scoreText.text = actualDisplayedScore.ToString();
				}
			}
		
		}
		
	}
}
