/*
 * Shows a fixed tutorial text on this object's TextMesh and swings its "body" child sprite back
 * and forth each frame. When getActiveInitiator on the Initiator of the "Scripts" object returns
 * false, one fade starts that lowers the alpha of both renderers and then destroys the object.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class Tutorial02 : MonoBehaviour {

    TextMesh infoMesh;
    SpriteRenderer ren;
    Initiator initiatorScript;
    string information = "Shake Your Phone \n To Change Balls Direction\n\nThis Can Help You\n In Multiple Situations";
    float speed = 30;
    float zRot = 0;
    /// <summary>
    /// Sign of the swing, 1 or -1, flipped in Update once zRot passes 20 or -20.
    /// </summary>
    int direction = 1;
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
        // Alpha shrinks by 5% every 0.05 s. Since 0.95^90 is about 0.0099, the loop runs 90 times
        // (about 4.5 s).
        for(; a>0.01; a*=0.95f){
            gameObject.GetComponent<Renderer>().material.color = new Vector4(1,1,1,a);
            ren.material.color = new Vector4(1,1,1,a);
            yield return new WaitForSeconds(0.05f);        
        }
        Debug.Log("DESTROY");
        Destroy(gameObject);
    }

    void Update () {
        float a = speed * direction * Time.deltaTime;
        ren.transform.Rotate(Vector3.back, a);
        zRot += a;
        // At 30 degrees per second, a swing from -20 to +20 takes about 1.3 s.
        if(direction>0){if(zRot>20)direction=-1;}
        else{if(zRot<-20)direction=1;}

        if(!initiatorScript.getActiveInitiator() && alreadyStarted == false){
            StartCoroutine("FadeOut", 0.1f);
            alreadyStarted = true;
        }
    }
}
