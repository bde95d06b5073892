/*
 * Shows a message for timeToHide seconds, then fades it out and destroys the object. During the
 * fade the body sprite stays at half alpha, while the text alpha falls with the time left, which
 * is counted down in actualTimeHiding. It also has the same NL-to-newline setter and the same
 * touch-to-Clicked helper as the untimed pop-up.
 */
using UnityEngine;

public class PopUpTimedMessage : MonoBehaviour
{
    private SpriteRenderer ren;
    private TextMesh messageText;

    public float timeToHide = 2.0f;
    public float timeHiding = 2.0f;
    /// <summary>
    /// Counts down the fade. The text alpha starts at actualTimeHiding / timeHiding, so it starts
    /// fully opaque only when the two values are equal.
    /// </summary>
    public float actualTimeHiding = 2.0f;
    private RuntimePlatform platform = Application.platform;


    // Use this for initialization
    void Awake()
    {
        ren = transform.Find("body").GetComponent<SpriteRenderer>();
        messageText = gameObject.GetComponent<TextMesh>();

    }

    void setMessage(string message)
    {
        message = message.Replace("NL", "\n");
        messageText.text = message;
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    void checkTouch(Vector3 pos)
    {
        Vector3 wp = GetWorldPositionOnPlane(pos, transform.position.z );
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        Collider2D hit = Physics2D.OverlapPoint(touchPos);
        if(hit)
        {
            Debug.Log(hit.transform.gameObject.name);
            hit.transform.gameObject.SendMessage("Clicked");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (timeToHide > 0)
        {
            timeToHide -= Time.deltaTime;
        }
        else
        {
            actualTimeHiding -= Time.deltaTime;
            // With both set to 2 seconds, half a second into the fade the text alpha is 1.5 / 2 =
            // 0.75.
            if (actualTimeHiding > 0)
            {
                Color c = ren.color;
                ren.color = new Color(c.r, c.g, c.b, 0.5f);
                Color tc = messageText.color;
                // Alpha is the share of timeHiding left, so the text fades out.
                messageText.color = new Color(tc.r, tc.g, tc.b, actualTimeHiding / timeHiding);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
