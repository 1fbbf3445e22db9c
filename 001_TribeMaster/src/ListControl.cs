/*
 * Manages the rows of a Unity UI list by reusing child objects. GetChild returns an existing row
 * or creates a new one. LoadData lets a callback fill the rows and report their count and height,
 * then hides the extra rows and sizes the content.
 */
using UnityEngine;

public enum PlayType
{
    None,
    Order,
    Repeat,
    Random
}

public delegate void OnListLoad(ref int index, ref float height);

public class ListControl : MonoBehaviour
{

    public float Spacing = 0;

    public void HideChild()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
            gameObject.transform.GetChild(i).gameObject.SetActive(false);
    }


    public Transform GetChild(int index, string prefab)
    {
        Transform trans = null;
        // Past the end, the prefab is loaded and instantiated and appended as the last child, so
        // skipping indexes leaves it at the old count rather than the requested index.
        if (index >= gameObject.transform.childCount)
        {
            GameObject go_pre = Resources.Load(prefab) as GameObject;
            GameObject go_child = Instantiate(go_pre);
            trans = go_child.transform;
            trans.SetParent(gameObject.transform);
            trans.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            trans = gameObject.transform.GetChild(index);
        }
        return trans;
    }

    public void LoadData(OnListLoad handle)
    {
        int count = 0;
        float height = 0;
        Transform child = null;
        RectTransform rec_cont = gameObject.GetComponent<RectTransform>();
        float sv_height = transform.parent.GetComponent<RectTransform>().sizeDelta.y;

        handle(ref count, ref height);
        // Spacing is added once per reported row: 3 rows with Spacing 10 add 30.
        height += count * Spacing;

        for (int i = count; i < gameObject.transform.childCount; i++)
        {
            child = gameObject.transform.GetChild(i);
            child.gameObject.SetActive(false);
        }

        // The content never shrinks below the height of the parent viewport.
        if (sv_height > height)
            height = sv_height;

        rec_cont.sizeDelta = new Vector2(rec_cont.sizeDelta.x, height);
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, (sv_height - height) / 2f,
                                                            gameObject.transform.localPosition.z);
    }
}
