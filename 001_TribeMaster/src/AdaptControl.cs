/*
 * Resizes Panel at start so its shape follows the canvas when the screen is more elongated than
 * the reference resolution, and centers it. Orientation is taken from the reference resolution.
 * The panel keeps the full short side and grows only a quarter of the way into the extra long-side
 * space.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class AdaptControl : MonoBehaviour {

    public GameObject Panel;

    //------------------------------------------------------------------//

    void Start() {
        var canvas_object = GameObject.Find("Canvas");
        Vector2 origin_size = canvas_object.GetComponent<CanvasScaler>().referenceResolution;
        Vector2 set_size = canvas_object.GetComponent<RectTransform>().sizeDelta;

        if(origin_size.x < origin_size.y) { 
            // Worked example: reference 1080x1920 and canvas 1080x2400 give y = 1920, plus (2400 -
            // 1920) / 4 = 120, so the panel becomes 1080x2040.
            if(origin_size.y / origin_size.x < set_size.y / set_size.x) { 
                float y = origin_size.y / origin_size.x * set_size.x;
                y += (set_size.y - y) / 4;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(set_size.x,y);
                Panel.transform.localPosition = new Vector3(0,0,0);
            } else {
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(set_size.x,set_size.y);
                Panel.transform.localPosition = new Vector3(0,0,0);
            }
        } else {
            if(origin_size.x / origin_size.y < set_size.x / set_size.y) { 
                float x = origin_size.x / origin_size.y * set_size.y;
                x += (set_size.x - x) / 4;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(x,set_size.y);
                Panel.transform.localPosition = new Vector3(0,0,0);
            } else {
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(set_size.x,set_size.y);
                Panel.transform.localPosition = new Vector3(0,0,0);
            }
        }
    }

}
