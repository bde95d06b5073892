/*
 * Puts a fixed tutorial text on this object's TextMesh. It fades and destroys the object after
 * getActiveInitiator on the "Scripts" object's Initiator returns false.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class Tutorial05 : MonoBehaviour {

    TextMesh infoMesh;
    Initiator initiatorScript;
    string information = "Are You Ready To Enter in World 01 ? \n\nLets See If You Have The Needed Skills\nIn The Next Levels";
    bool alreadyStarted = false;


    void Awake () {
        infoMesh = transform.GetComponent<TextMesh>();
        infoMesh.text = information;
        initiatorScript = GameObject.Find("Scripts").GetComponent<Initiator>();
    }

    IEnumerator FadeOut(float time)    {
        float a = 1;
        yield return new WaitForSeconds(time);
        // The color is white at alpha a, so each step makes the text 5% more transparent. It takes
        // about 90 steps, roughly 4.5 s, to reach 0.01.
        for(; a>0.01; a*=0.95f){
            gameObject.GetComponent<Renderer>().material.color = new Vector4(1,1,1,a);
            yield return new WaitForSeconds(0.05f);        
        }
        Debug.Log("DESTROY");
        Destroy(gameObject);
    }
    
    void Update () {
       // This check runs every frame, but alreadyStarted lets it start the fade only once.
       if(!initiatorScript.getActiveInitiator() && alreadyStarted == false){
            StartCoroutine("FadeOut", 0.1f);
            alreadyStarted = true;
        }
    }
}
