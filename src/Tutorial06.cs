/*
 * Puts a two-part tutorial text on this object's TextMesh. Once getActiveInitiator on the
 * "Scripts" object's Initiator returns false, it fades the object's renderer and then destroys it.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class Tutorial06 : MonoBehaviour {

    TextMesh infoMesh;
    Initiator initiatorScript;
    string information = "Congratulations! \n Seems That You Are Ready \nTo Play Without Help"+
        "\n\nThis is The Final Introdutory Level\nDon't Forget To Compete With Your Friends\nIn The Endless Mode";
    bool alreadyStarted = false;


    void Awake () {
        infoMesh = transform.GetComponent<TextMesh>();
        infoMesh.text = information;
        initiatorScript = GameObject.Find("Scripts").GetComponent<Initiator>();
    }

    IEnumerator FadeOut(float time)    {
        float a = 1;
        yield return new WaitForSeconds(time);
        // Starting from alpha 1, each step multiplies alpha by 0.95 and waits 0.05 s. After 90
        // steps alpha is about 0.0099, which ends the loop.
        for(; a>0.01; a*=0.95f){
            gameObject.GetComponent<Renderer>().material.color = new Vector4(1,1,1,a);
            yield return new WaitForSeconds(0.05f);        
        }
        Debug.Log("DESTROY");
        Destroy(gameObject);
    }
    
    void Update () {
        // Without alreadyStarted, every later frame would start another FadeOut coroutine.
        if(!initiatorScript.getActiveInitiator() && alreadyStarted == false){
            StartCoroutine("FadeOut", 0.1f);
            alreadyStarted = true;
        }
    }
}
