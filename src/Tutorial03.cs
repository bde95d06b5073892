/*
 * Sets a fixed tutorial text on this object's TextMesh. When getActiveInitiator on the "Scripts"
 * object's Initiator returns false, it fades this object's renderer and its "body" sprite together
 * and then destroys the object.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class Tutorial03 : MonoBehaviour {

    TextMesh infoMesh;
    SpriteRenderer ren;
    Initiator initiatorScript;
    string information = "Don't let falling Bricks \n Reach the Player's Line";
    bool alreadyStarted = false;


    void Awake () {
        ren = transform.FindChild("body").GetComponent<SpriteRenderer>();
        infoMesh = transform.GetComponent<TextMesh>();
        infoMesh.text = information;
        initiatorScript = GameObject.Find("Scripts").GetComponent<Initiator>();
    }

    IEnumerator FadeOut(float time)    {
        float a = 1;
        yield return new WaitForSeconds(time);
        // Both colors are set to white with alpha a, which replaces any earlier tint. About 90
        // steps of 0.05 s pass before a falls to 0.01.
        for(; a>0.01; a*=0.95f){
            gameObject.GetComponent<Renderer>().material.color = new Vector4(1,1,1,a);
            ren.material.color = new Vector4(1,1,1,a);
            yield return new WaitForSeconds(0.05f);        
        }
        Debug.Log("DESTROY");
        Destroy(gameObject);
    }
    
    void Update () {
	// alreadyStarted stops later frames from starting a second fade.
	if(!initiatorScript.getActiveInitiator() && alreadyStarted == false){
            StartCoroutine("FadeOut", 0.1f);
            alreadyStarted = true;
        }
    }
}
