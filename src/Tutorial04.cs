/*
 * Sets a fixed tutorial text on this object's TextMesh. Once getActiveInitiator on the "Scripts"
 * object's Initiator returns false, it fades only this object's own renderer and then destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class Tutorial04 : MonoBehaviour {

    TextMesh infoMesh;
    Initiator initiatorScript;
    string information = "Magnetic Bricks Influence Balls Direction \n\nDo Not Need To Destroy\nRepulsive Bricks to pass the Level";
    bool alreadyStarted = false;


    void Awake () {
        infoMesh = transform.GetComponent<TextMesh>();
        infoMesh.text = information;
        initiatorScript = GameObject.Find("Scripts").GetComponent<Initiator>();
    }

    IEnumerator FadeOut(float time)    {
        float a = 1;
        yield return new WaitForSeconds(time);
        // After a 0.1 s wait, alpha drops by 5% every 0.05 s for about 90 steps before Destroy
        // runs.
        for(; a>0.01; a*=0.95f){
            gameObject.GetComponent<Renderer>().material.color = new Vector4(1,1,1,a);
            yield return new WaitForSeconds(0.05f);        
        }
        Debug.Log("DESTROY");
        Destroy(gameObject);
    }
    
    void Update () {
        // The flag keeps the fade to a single start.
        if(!initiatorScript.getActiveInitiator() && alreadyStarted == false){
            StartCoroutine("FadeOut", 0.1f);
            alreadyStarted = true;
        }
    }
}
